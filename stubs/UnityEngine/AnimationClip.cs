// Part of the engine stand-in: an animation clip asset; clips are not shipped, so a clip is blank (no keys) and holds its events.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AnimationClip : Object
	{
		private readonly List<AnimationEvent> _events = new List<AnimationEvent>();

		// A blank clip has no keys, so it lasts no time.
		public float length { get { return 0f; } }

		public AnimationEvent[] events { get { return _events.ToArray(); } }

		public void AddEvent(AnimationEvent evt)
		{
			_events.Add(evt);
		}
	}
}
