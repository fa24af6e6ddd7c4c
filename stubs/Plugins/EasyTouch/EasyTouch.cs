// Stands in for EasyTouch's HedgehogTeam.EasyTouch.EasyTouch: turns the engine's touches into touch, swipe and pinch events, frame by frame.
using System;
using System.Collections.Generic;
using Plugins;
using UnityEngine;

namespace HedgehogTeam.EasyTouch {
	public static class EasyTouch {
		class Finger {
			public float startTime;
			public bool swiping;
		}

		static readonly Dictionary<int, Finger> s_Fingers = new Dictionary<int, Finger> ();
		static bool s_Hooked;
		static bool s_Pinching;
		static float s_PinchDistance = -1f;

		static Action<Gesture> s_TouchStart, s_TouchDown, s_TouchUp, s_SwipeStart, s_Swipe, s_SwipeEnd, s_Pinch, s_PinchEnd;

		// A finger touched the screen.
		public static event Action<Gesture> On_TouchStart { add { Hook (); s_TouchStart += value; } remove { s_TouchStart -= value; } }
		// A finger stays on the screen (every frame after the first).
		public static event Action<Gesture> On_TouchDown { add { Hook (); s_TouchDown += value; } remove { s_TouchDown -= value; } }
		// A finger left the screen.
		public static event Action<Gesture> On_TouchUp { add { Hook (); s_TouchUp += value; } remove { s_TouchUp -= value; } }
		// A lone finger started to move.
		public static event Action<Gesture> On_SwipeStart { add { Hook (); s_SwipeStart += value; } remove { s_SwipeStart -= value; } }
		// A lone finger moved on.
		public static event Action<Gesture> On_Swipe { add { Hook (); s_Swipe += value; } remove { s_Swipe -= value; } }
		// A finger that moved left the screen.
		public static event Action<Gesture> On_SwipeEnd { add { Hook (); s_SwipeEnd += value; } remove { s_SwipeEnd -= value; } }
		// The distance between two fingers changed.
		public static event Action<Gesture> On_Pinch { add { Hook (); s_Pinch += value; } remove { s_Pinch -= value; } }
		// One of two pinching fingers left the screen.
		public static event Action<Gesture> On_PinchEnd { add { Hook (); s_PinchEnd += value; } remove { s_PinchEnd -= value; } }

		static void Hook ()
		{
			if (s_Hooked)
				return;
			s_Hooked = true;
			PluginLoop.EveryFrame (Update);
		}

		static void Update ()
		{
			// Only the engine's touches are read, so a mouse raises no event here, unlike
			// EasyTouch, which simulates a finger with the mouse on desktop.
			int count = Input.touchCount;
			float now = Time.unscaledTime;
			for (int i = 0; i < count; i++) {
				Touch touch = Input.GetTouch (i);
				Finger finger;
				if (!s_Fingers.TryGetValue (touch.fingerId, out finger)) {
					finger = new Finger { startTime = now };
					s_Fingers[touch.fingerId] = finger;
					Raise (s_TouchStart, touch, finger, now);
					if (touch.phase == TouchPhase.Began)
						continue;
				}
				switch (touch.phase) {
				case TouchPhase.Moved:
				case TouchPhase.Stationary:
					Raise (s_TouchDown, touch, finger, now);
					// A swipe starts on the first moved frame of a lone finger, however short the
					// move, unlike EasyTouch, which waits for its minimum swipe length.
					if (count == 1 && touch.phase == TouchPhase.Moved) {
						Raise (finger.swiping ? s_Swipe : s_SwipeStart, touch, finger, now);
						finger.swiping = true;
					}
					break;
				case TouchPhase.Ended:
				case TouchPhase.Canceled:
					if (finger.swiping)
						Raise (s_SwipeEnd, touch, finger, now);
					Raise (s_TouchUp, touch, finger, now);
					s_Fingers.Remove (touch.fingerId);
					break;
				}
			}
			UpdatePinch (count);
		}

		static void UpdatePinch (int count)
		{
			bool two = count >= 2;
			Touch a = default (Touch), b = default (Touch);
			if (two) {
				a = Input.GetTouch (0);
				b = Input.GetTouch (1);
				two = IsOnScreen (a) && IsOnScreen (b);
			}
			if (!two) {
				if (s_Pinching && s_PinchEnd != null)
					s_PinchEnd (new Gesture ());
				s_Pinching = false;
				s_PinchDistance = -1f;
				return;
			}
			float distance = (a.position - b.position).magnitude;
			// Any change in distance is a pinch, with no minimum pinch length as in EasyTouch.
			if (s_PinchDistance >= 0f && distance != s_PinchDistance) {
				s_Pinching = true;
				if (s_Pinch != null)
					s_Pinch (new Gesture { position = (a.position + b.position) * 0.5f, deltaPinch = distance - s_PinchDistance });
			}
			s_PinchDistance = distance;
		}

		static bool IsOnScreen (Touch touch)
		{
			return touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled;
		}

		static void Raise (Action<Gesture> handler, Touch touch, Finger finger, float now)
		{
			if (handler == null)
				return;
			handler (new Gesture {
				fingerIndex = touch.fingerId,
				position = touch.position,
				deltaPosition = touch.deltaPosition,
				actionTime = now - finger.startTime
			});
		}
	}
}
