// Stand-in for Unity's QualitySettings (engine not on this machine): keeps the values set.
namespace UnityEngine
{
	/// Rendering quality switches.
	public static class QualitySettings
	{
		/// Frames to wait for vertical blank (0 = off).
		public static int vSyncCount { get; set; }
	}
}
