// Stand-in for Unity's Material (engine not on this machine): keeps its shader and every property set on it.
using System.Collections.Generic;

namespace UnityEngine
{
	/// A material: a shader plus named colour, float, texture, vector and texture-scale properties.
	public class Material : Object
	{
		Shader shaderField;
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		readonly Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
		readonly Dictionary<string, Vector2> textureScales = new Dictionary<string, Vector2>();

		/// A material on the shader; "_Color" starts white, as Unity's built-in shaders declare it.
		public Material(Shader shader)
		{
			shaderField = shader;
			colors["_Color"] = Color.white;
		}

		/// A copy of the source: its shader, name and all its properties.
		public Material(Material source)
		{
			shaderField = source.shaderField;
			name = source.name;
			foreach (var p in source.colors) colors[p.Key] = p.Value;
			foreach (var p in source.floats) floats[p.Key] = p.Value;
			foreach (var p in source.textures) textures[p.Key] = p.Value;
			foreach (var p in source.vectors) vectors[p.Key] = p.Value;
			foreach (var p in source.textureScales) textureScales[p.Key] = p.Value;
		}

		/// The shader the material uses.
		public Shader shader { get { return shaderField; } set { shaderField = value; } }
		/// The "_MainTex" property.
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

		/// Sets a colour property.
		public void SetColor(string propertyName, Color value) { colors[propertyName] = value; }
		/// The colour set under that name, or clear (0,0,0,0) when none was.
		public Color GetColor(string propertyName) { Color c; return colors.TryGetValue(propertyName, out c) ? c : Color.clear; }
		/// Sets a float property.
		public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }
		/// The float set under that name, or 0.
		public float GetFloat(string propertyName) { float f; return floats.TryGetValue(propertyName, out f) ? f : 0f; }
		/// Sets a texture property (null allowed).
		public void SetTexture(string propertyName, Texture value) { textures[propertyName] = value; }
		/// The texture set under that name, or null.
		public Texture GetTexture(string propertyName) { Texture t; return textures.TryGetValue(propertyName, out t) ? t : null; }
		/// Sets a vector property.
		public void SetVector(string propertyName, Vector4 value) { vectors[propertyName] = value; }
		/// The vector set under that name, or zero.
		public Vector4 GetVector(string propertyName) { Vector4 v; return vectors.TryGetValue(propertyName, out v) ? v : new Vector4(0f, 0f, 0f, 0f); }
		/// Sets the tiling of a texture property.
		public void SetTextureScale(string propertyName, Vector2 scale) { textureScales[propertyName] = scale; }
		/// The tiling set for that texture property, or (1,1) as Unity's default tiling.
		public Vector2 GetTextureScale(string propertyName) { Vector2 s; return textureScales.TryGetValue(propertyName, out s) ? s : new Vector2(1f, 1f); }
	}
}
