// Stand-in for Unity's Application (engine not on this machine): the loaded level, the data folder and the platform.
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
		/// A Linux desktop player (not Android).
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
	}
}
