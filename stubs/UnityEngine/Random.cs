// Part of the engine stand-in (UnityEngine): the engine's random numbers.
namespace UnityEngine {
	public static class Random {
		static System.Random s_Random = new System.Random ();
		static readonly object s_Lock = new object ();

		static double Next () { lock (s_Lock) return s_Random.NextDouble (); }

		// 0 to 1, both included.
		public static float value { get { return (float)Next (); } }

		public static float Range (float min, float max) { return min + (float)Next () * (max - min); }

		// min included, max excluded (max when min >= max).
		public static int Range (int min, int max)
		{
			if (min >= max)
				return min;
			lock (s_Lock)
				return s_Random.Next (min, max);
		}

		public static Quaternion rotation {
			get { return Quaternion.Euler (Range (0f, 360f), Range (0f, 360f), Range (0f, 360f)); }
		}
	}
}
