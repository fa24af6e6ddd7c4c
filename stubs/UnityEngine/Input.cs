// Part of the engine stand-in (UnityEngine): keys, mouse and touches; the stand-in player feeds them between frames.
using System.Collections.Generic;

namespace UnityEngine {
	public static class Input {
		static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode> ();
		static readonly HashSet<KeyCode> s_HeldLastFrame = new HashSet<KeyCode> ();
		static readonly HashSet<KeyCode> s_Next = new HashSet<KeyCode> ();
		static Touch[] s_Touches = new Touch[0];
		static bool s_FingerDown;
		static bool s_FingerWasDown;
		static Vector2 s_NextFinger;
		static bool s_NextFingerDown;
		static Vector3 s_MousePosition;

		public static bool GetKeyUp (KeyCode key) { return !s_Held.Contains (key) && s_HeldLastFrame.Contains (key); }

		public static bool GetMouseButton (int button) { return button == 0 && s_FingerDown; }

		// "Mouse X" follows the finger: its move this frame in pixels at the default sensitivity, 0.1. Other axes rest at 0.
		public static float GetAxis (string axisName)
		{
			if (axisName == "Mouse X" && s_Touches.Length > 0)
				return s_Touches[0].deltaPosition.x * 0.1f;
			return 0f;
		}

		public static int touchCount { get { return s_Touches.Length; } }
		public static Touch[] touches { get { return (Touch[])s_Touches.Clone (); } }
		public static Touch GetTouch (int index) { return s_Touches[index]; }

		// What the player holds down for the next frame: keys, and one finger at a screen point (or none).
		internal static void SetNextFrame (IEnumerable<KeyCode> keys, bool fingerDown, Vector2 finger)
		{
			s_Next.Clear ();
			s_Next.UnionWith (keys);
			s_NextFingerDown = fingerDown;
			s_NextFinger = finger;
		}

		internal static void BeginFrame ()
		{
			s_HeldLastFrame.Clear ();
			s_HeldLastFrame.UnionWith (s_Held);
			s_Held.Clear ();
			s_Held.UnionWith (s_Next);
			Vector2 last = s_MousePosition;
			s_FingerWasDown = s_FingerDown;
			s_FingerDown = s_NextFingerDown;
			if (s_FingerDown || s_FingerWasDown) {
				Vector2 pos = s_FingerDown ? s_NextFinger : last;
				TouchPhase phase = !s_FingerWasDown ? TouchPhase.Began : !s_FingerDown ? TouchPhase.Ended
					: pos == last ? TouchPhase.Stationary : TouchPhase.Moved;
				Touch t = new Touch ();
				t.fingerId = 0;
				t.position = pos;
				t.deltaPosition = s_FingerWasDown ? pos - last : Vector2.zero;
				t.deltaTime = Time.unscaledDeltaTime;
				t.tapCount = 1;
				t.phase = phase;
				s_Touches = new[] { t };
				s_MousePosition = pos;
			} else {
				s_Touches = new Touch[0];
			}
		}

	}
}
