// Stand-in for Unity's Debug (engine not on this machine): log lines printed to the console.
using System;

namespace UnityEngine
{
	/// Logging to Console.Out.
	public static class Debug
	{
		public static void Log(object message) { Console.Out.WriteLine(Text(message)); }
		/// Prefixed "ERROR: ".
		public static void LogError(object message) { Console.Out.WriteLine("ERROR: " + Text(message)); }
		static string Text(object message) { return message == null ? "Null" : message.ToString(); }
	}
}
