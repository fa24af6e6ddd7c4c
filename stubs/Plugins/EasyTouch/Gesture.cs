// Stands in for EasyTouch's HedgehogTeam.EasyTouch.Gesture: what an EasyTouch event reports of a finger or a pinch.
using UnityEngine;

namespace HedgehogTeam.EasyTouch {
	public class Gesture {
		public int fingerIndex;
		// Screen point of the finger (of the middle of the two fingers for a pinch).
		public Vector2 position;
		// How far the finger moved since the last frame.
		public Vector2 deltaPosition;
		// Seconds since the finger touched the screen.
		public float actionTime;
		// How much the distance between the two fingers grew since the last frame.
		public float deltaPinch;
	}
}
