// Part of the engine stand-in (UnityEngine): float math helpers.
using System;

namespace UnityEngine {
	public struct Mathf {
		public const float PI = (float)Math.PI;
		public const float Deg2Rad = PI / 180f;
		public const float Rad2Deg = 180f / PI;
		public const float Epsilon = float.Epsilon;

		public static float Cos (float f) { return (float)Math.Cos (f); }
		public static float Asin (float f) { return (float)Math.Asin (f); }
		public static float Atan2 (float y, float x) { return (float)Math.Atan2 (y, x); }
		public static float Exp (float power) { return (float)Math.Exp (power); }
		public static float Sqrt (float f) { return (float)Math.Sqrt (f); }
		public static float Abs (float f) { return Math.Abs (f); }
		public static int Abs (int value) { return Math.Abs (value); }
		public static float Min (float a, float b) { return a < b ? a : b; }
		public static int Min (int a, int b) { return a < b ? a : b; }
		public static float Max (float a, float b) { return a > b ? a : b; }
		public static int Max (int a, int b) { return a > b ? a : b; }
		// The largest of the values; 0 when there are none.
		public static float Max (params float[] values) {
			if (values.Length == 0)
				return 0f;
			float max = values[0];
			for (int i = 1; i < values.Length; i++)
				if (values[i] > max)
					max = values[i];
			return max;
		}
		public static float Ceil (float f) { return (float)Math.Ceiling (f); }
		public static float Floor (float f) { return (float)Math.Floor (f); }
		// Halves go to the even neighbour, as the engine rounds.
		public static float Round (float f) { return (float)Math.Round (f); }
		public static int CeilToInt (float f) { return (int)Math.Ceiling (f); }
		public static int FloorToInt (float f) { return (int)Math.Floor (f); }
		public static int RoundToInt (float f) { return (int)Math.Round (f); }
		public static float Sign (float f) { return f >= 0f ? 1f : -1f; }
		public static float Clamp (float value, float min, float max) { return value < min ? min : (value > max ? max : value); }
		public static int Clamp (int value, int min, int max) { return value < min ? min : (value > max ? max : value); }
		public static float Clamp01 (float value) { return value < 0f ? 0f : (value > 1f ? 1f : value); }
		public static float Lerp (float a, float b, float t) { return a + (b - a) * Clamp01 (t); }
		public static float DeltaAngle (float current, float target)
		{
			float delta = Repeat (target - current, 360f);
			return delta > 180f ? delta - 360f : delta;
		}
		public static float Repeat (float t, float length) { return Clamp (t - Floor (t / length) * length, 0f, length); }
	}
}
