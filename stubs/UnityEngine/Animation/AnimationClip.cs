// Part of the engine stand-in: an animation clip asset; clips are not shipped, so a clip is blank (no keys) and holds its events.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AnimationClip : Object
	{
		private readonly List<AnimationEvent> _events = new List<AnimationEvent>();

		public float length { get; internal set; }

		public AnimationEvent[] events { get { return _events.ToArray(); } }

		public void AddEvent(AnimationEvent evt)
		{
			_events.Add(evt);
		}
	}
}
