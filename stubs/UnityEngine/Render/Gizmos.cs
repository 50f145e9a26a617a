// Stand-in for Unity's Gizmos (engine not on this machine): records each editor drawing in a list.
using System.Collections.Generic;

namespace UnityEngine
{
	/// Editor drawing helpers; each draw is kept in `drawn`.
	public static class Gizmos
	{
		/// One recorded drawing: its kind ("WireSphere"), centre, radius and colour.
		public struct Drawing
		{
			public string kind;
			public Vector3 center;
			public float radius;
			public Color color;
		}

		/// Everything drawn since the last Reset, in order.
		public static readonly List<Drawing> drawn = new List<Drawing>();

		/// The colour of the next drawings.
		public static Color color { get; set; } = Color.white;

		/// Records a wire sphere.
		public static void DrawWireSphere(Vector3 center, float radius) { Add("WireSphere", center, radius); }

		static void Add(string kind, Vector3 center, float radius)
		{
			drawn.Add(new Drawing { kind = kind, center = center, radius = radius, color = color });
		}

		/// Forgets the drawings and sets the colour back to white (Host.Reset).
		internal static void Reset()
		{
			drawn.Clear();
			color = Color.white;
		}
	}
}
