// Stand-in for Unity's Gizmos (engine not on this machine): records each editor drawing in a list.
using System.Collections.Generic;

namespace UnityEngine
{
	/// Editor drawing helpers; each draw is kept in `drawn`.
	public static class Gizmos
	{
		/// One recorded drawing: its kind ("WireSphere", "Sphere", "Line"), centre (a line's start), radius, colour and a line's end.
		public struct Drawing
		{
			public string kind;
			public Vector3 center;
			public float radius;
			public Color color;
			public Vector3 end;
		}

		/// Everything drawn since the last Reset, in order.
		public static readonly List<Drawing> drawn = new List<Drawing>();

		/// The colour of the next drawings.
		public static Color color { get; set; } = Color.white;

		/// Records a wire sphere.
		public static void DrawWireSphere(Vector3 center, float radius) { Add("WireSphere", center, radius, center); }
		/// Records a solid sphere.
		public static void DrawSphere(Vector3 center, float radius) { Add("Sphere", center, radius, center); }
		/// Records a line.
		public static void DrawLine(Vector3 from, Vector3 to) { Add("Line", from, 0f, to); }

		static void Add(string kind, Vector3 center, float radius, Vector3 end)
		{
			drawn.Add(new Drawing { kind = kind, center = center, radius = radius, color = color, end = end });
		}

		/// Forgets the drawings and sets the colour back to white (Host.Reset).
		internal static void Reset()
		{
			drawn.Clear();
			color = Color.white;
		}
	}
}
