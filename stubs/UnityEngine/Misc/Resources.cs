// Stand-in for Unity's Resources (engine not on this machine): loads text and placeholder materials from the output's Resources folder.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	/// Loads assets by path from Resources/ beside the program: .xml/.txt as TextAsset, .mat as Material.
	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		/// The asset at the path (text first, then material), or null.
		public static Object Load(string path) { return Load(path, typeof(Object)); }

		/// The asset at the path that is of the type, or null; the same asset on each call while it lives.
		public static Object Load(string path, Type systemTypeInstance)
		{
			string basePath = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
			{
				Object text = Cached(basePath + ".xml") ?? Cached(basePath + ".txt");
				if (text != null) return text;
			}
			if (systemTypeInstance.IsAssignableFrom(typeof(Material)))
				return Cached(basePath + ".mat");
			return null;
		}

		/// The asset at the path as T, or null.
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

		static Object Cached(string file)
		{
			Object asset;
			if (loaded.TryGetValue(file, out asset) && asset != null) return asset;
			if (!File.Exists(file)) return null;
			if (file.EndsWith(".mat", StringComparison.Ordinal))
				asset = new Material(Shader.Find(ShaderName(file)));
			else
				asset = new TextAsset(File.ReadAllText(file));
			asset.name = Path.GetFileNameWithoutExtension(file);
			loaded[file] = asset;
			return asset;
		}

		/// The shader named on the placeholder's first non-blank line ("Shader: Name" or just "Name"); "Diffuse" when blank.
		static string ShaderName(string file)
		{
			foreach (string raw in File.ReadAllLines(file))
			{
				string line = raw.Trim();
				if (line.Length == 0) continue;
				int colon = line.IndexOf(':');
				return colon >= 0 ? line.Substring(colon + 1).Trim() : line;
			}
			return "Diffuse";
		}
	}
}
