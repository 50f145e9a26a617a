// Stand-in for Unity's Random (engine not on this machine): seeded random numbers; int Range excludes the max.
namespace UnityEngine
{
	/// Random numbers, as Unity's; the host reseeds with a fixed seed on Reset so runs repeat.
	public static class Random
	{
		const int FixedSeed = 12345;
		static int _seed = FixedSeed;
		static System.Random _rng = new System.Random(FixedSeed);

		/// The seed last set; setting it restarts the sequence.
		public static int seed
		{
			get { return _seed; }
			set { _seed = value; _rng = new System.Random(value); }
		}

		/// An int in min..max-1 (max excluded); min when min == max.
		public static int Range(int min, int max)
		{
			if (min == max) return min;
			if (min < max) return min + (int)(_rng.NextInt64((long)max - min));
			return max + 1 + (int)(_rng.NextInt64((long)min - max));
		}

		/// Reseeds with the fixed seed (the host calls it on reset).
		internal static void Reset() { seed = FixedSeed; }
	}
}
