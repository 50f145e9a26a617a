// Stand-in for Unity's Renderer and MeshRenderer (engine not on this machine): draws nothing, keeps its material.
using System;

namespace UnityEngine
{
	/// Draws its object (here: nothing) with a material.
	public class Renderer : Component
	{
		Material sharedField;
		/// True when sharedField is this renderer's own instance; not copied, so a copy makes its own again.
		[NonSerialized] bool ownInstance;

		/// The material as assigned, possibly shared with other renderers.
		public Material sharedMaterial
		{
			get { return sharedField; }
			set { sharedField = value; ownInstance = false; }
		}

		/// This renderer's own material: the first read copies the shared one (or makes a Diffuse one when none is set).
		public Material material
		{
			get
			{
				if (sharedField == null)
					sharedField = new Material(Shader.Find("Diffuse"));
				else if (!ownInstance)
					sharedField = new Material(sharedField) { name = sharedField.name + " (Instance)" };
				ownInstance = true;
				return sharedField;
			}
			set { sharedField = value; ownInstance = true; }
		}
	}

	/// The renderer of a mesh.
	public class MeshRenderer : Renderer { }
}
