// Part of the engine stand-in (UnityEngine): the engine's seedable random numbers.
namespace UnityEngine {
	public static class Random {
		static System.Random s_Random = new System.Random ();
		static readonly object s_Lock = new object ();

		public static int seed {
			set { lock (s_Lock) s_Random = new System.Random (value); }
		}

		public static void InitState (int seed) { Random.seed = seed; }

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

		public static Vector3 insideUnitSphere {
			get {
				Vector3 v;
				do
					v = new Vector3 (Range (-1f, 1f), Range (-1f, 1f), Range (-1f, 1f));
				while (v.sqrMagnitude > 1f);
				return v;
			}
		}

		public static Vector2 insideUnitCircle {
			get {
				Vector2 v;
				do
					v = new Vector2 (Range (-1f, 1f), Range (-1f, 1f));
				while (v.sqrMagnitude > 1f);
				return v;
			}
		}

		public static Vector3 onUnitSphere {
			get {
				Vector3 v;
				do
					v = insideUnitSphere;
				while (v.sqrMagnitude < 1E-06f);
				return v.normalized;
			}
		}

		public static Quaternion rotation {
			get { return Quaternion.Euler (Range (0f, 360f), Range (0f, 360f), Range (0f, 360f)); }
		}
	}
}
