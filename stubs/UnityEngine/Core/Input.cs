// Stand-in for Unity's Input (engine not on this machine): key presses and axes set by the host.
using System.Collections.Generic;

namespace UnityEngine
{
	/// Keys pressed with Host.PressKey and axes set with Host.SetAxis.
	public static class Input
	{
		internal static readonly HashSet<KeyCode> pending = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		/// True during the Step after Host.PressKey(key).
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		/// The value set by Host.SetAxis, 0 when never set.
		public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0f; }

		internal static void BeginFrame() { down.UnionWith(pending); pending.Clear(); }
		internal static void EndFrame() { down.Clear(); }
		internal static void Clear() { pending.Clear(); down.Clear(); axes.Clear(); }
	}
}
