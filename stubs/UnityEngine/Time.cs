// Part of the engine stand-in (UnityEngine): the frame clock; advanced one frame at a time by the frame loop.
using System.Diagnostics;

namespace UnityEngine {
	public static class Time {
		static readonly Stopwatch s_Clock = Stopwatch.StartNew ();
		static float s_TimeScale = 1f;

		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static int frameCount { get; private set; }

		public static float timeScale {
			get { return s_TimeScale; }
			set { s_TimeScale = value < 0f ? 0f : value; }
		}

		public static float realtimeSinceStartup { get { return (float)s_Clock.Elapsed.TotalSeconds; } }

		// Seconds of one frame at the target frame rate (30 when none is set).
		internal static float FrameLength {
			get {
				int rate = Application.targetFrameRate;
				return 1f / (rate > 0 ? rate : 30);
			}
		}

		internal static void BeginFrame ()
		{
			frameCount++;
			unscaledDeltaTime = FrameLength;
			unscaledTime += unscaledDeltaTime;
			deltaTime = unscaledDeltaTime * s_TimeScale;
			time += deltaTime;
		}
	}
}
