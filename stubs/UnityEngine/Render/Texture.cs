// Stand-in for Unity's Texture, Texture2D and RenderTexture (engine not on this machine): image assets with no pixels.
namespace UnityEngine
{
	/// Base of the texture assets; the stand-in holds no image.
	public class Texture : Object
	{
		/// A blank texture (the game makes one as a placeholder).
		public Texture() { }
	}

	/// A 2D image asset.
	public class Texture2D : Texture { }

	/// A texture a camera renders into.
	public class RenderTexture : Texture { }
}
