// Stand-in for Unity's Application (engine not on this machine): the loaded level, the data folder, the platform and the frame rate asked for.
namespace UnityEngine
{
	/// What the game asks about the running player.
	public static class Application
	{
		/// Set by Host.LoadLevel.
		public static int loadedLevel { get; internal set; }
		/// Set by Host.LoadLevel.
		public static string loadedLevelName { get; internal set; } = "";
		/// Host.persistentDataPath (a folder that exists).
		public static string persistentDataPath { get { return Host.persistentDataPath; } }
		public static bool isPlaying { get { return true; } }
		/// The frame rate the game asks for; Host steps at its own fixed rate.
		public static int targetFrameRate { get; set; }
		/// A Linux desktop player (not Android).
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
	}
}
