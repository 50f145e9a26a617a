// Stand-in for Unity's LayerMask (engine not on this machine): a bit mask, and layer names (built-ins plus ProjectSettings/TagManager.txt).
using System.IO;

namespace UnityEngine
{
	/// A layer bit mask, convertible to and from int.
	public struct LayerMask
	{
		/// The mask bits.
		public int value;

		static string[] names;

		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int bits) { LayerMask m; m.value = bits; return m; }

		/// The layer index of a name, or -1 when unknown.
		public static int NameToLayer(string layerName)
		{
			string[] n = Names;
			for (int i = 0; i < n.Length; i++)
				if (n[i] != null && n[i] == layerName) return i;
			return -1;
		}

		/// The 32 layer names: Unity's built-ins plus "<index> <name>" lines of the shipped TagManager.txt.
		static string[] Names
		{
			get
			{
				if (names != null) return names;
				string[] n = new string[32];
				n[0] = "Default"; n[1] = "TransparentFX"; n[2] = "Ignore Raycast"; n[4] = "Water"; n[5] = "UI";
				string path = Path.Combine(System.AppContext.BaseDirectory, "ProjectSettings", "TagManager.txt");
				if (File.Exists(path))
				{
					foreach (string raw in File.ReadAllLines(path))
					{
						string line = raw.Trim();
						int sp = line.IndexOf(' ');
						int index;
						if (sp > 0 && int.TryParse(line.Substring(0, sp), out index) && index >= 0 && index < 32)
							n[index] = line.Substring(sp + 1).Trim();
					}
				}
				names = n;
				return names;
			}
		}
	}
}
