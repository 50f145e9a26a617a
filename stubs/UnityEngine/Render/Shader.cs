// Stand-in for Unity's Shader (engine not on this machine): one named shader object per name.
using System.Collections.Generic;

namespace UnityEngine
{
	/// A shader, known only by its name.
	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> byName = new Dictionary<string, Shader>();

		Shader(string shaderName) { name = shaderName; }

		/// The shader of that name: the same instance on every call (made on the first).
		public static Shader Find(string name)
		{
			if (name == null) return null;
			Shader s;
			if (!byName.TryGetValue(name, out s)) byName[name] = s = new Shader(name);
			return s;
		}
	}
}
