// Stand-in for Unity's Light (engine not on this machine): keeps its colour and intensity.
namespace UnityEngine
{
	/// A light source; the game reads its colour and intensity.
	public class Light : Behaviour
	{
		/// The light's colour.
		public Color color { get; set; } = Color.white;
		/// The light's brightness.
		public float intensity { get; set; } = 1f;
	}
}
