// Stand-in for Unity's Time (engine not on this machine): the frame clock Host advances by 0.02 s a frame.
namespace UnityEngine
{
	/// Game time; every frame is one fixed step of 0.02 s.
	public static class Time
	{
		/// Seconds since the start (Host.Reset) at the beginning of this frame.
		public static float time { get; internal set; }
		/// The last frame's length (0.02).
		public static float deltaTime { get; internal set; } = 0.02f;
		/// The physics step (0.02).
		public static float fixedDeltaTime { get; set; } = 0.02f;
	}
}
