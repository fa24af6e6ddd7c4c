// Part of the engine stand-in: the legacy animation component; it keeps its states and which of them play, and moves nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Animation : Behaviour
	{
		private readonly Dictionary<string, AnimationState> _states = new Dictionary<string, AnimationState>();
		private AnimationClip _clip;

		// Clips are not shipped, so asking for a state by name gives a blank one of that name.
		public AnimationState this[string name]
		{
			get
			{
				AnimationState state;
				if (!_states.TryGetValue(name, out state))
				{
					state = new AnimationState();
					_states[name] = state;
				}
				return state;
			}
		}

		public AnimationClip clip
		{
			get { return _clip ?? (_clip = new AnimationClip { name = name }); }
			set { _clip = value; }
		}

		public bool IsPlaying(string name)
		{
			AnimationState state;
			return enabled && _states.TryGetValue(name, out state) && state.Running;
		}

		// Stops the other states of the same layer and plays this one.
		public bool Play(string name)
		{
			var state = this[name];
			foreach (var other in _states.Values)
			{
				if (other != state && other.layer == state.layer)
				{
					other.Playing = false;
					other.Queued = false;
				}
			}
			state.Playing = true;
			state.Queued = false;
			StartQueued();
			return true;
		}

		public void CrossFade(string name)
		{
			Play(name);
		}

		// A queued state starts once no other state of its layer is running.
		public AnimationState PlayQueued(string name, QueueMode queue)
		{
			var state = this[name];
			if (queue == QueueMode.PlayNow)
			{
				Play(name);
				return state;
			}
			state.Queued = true;
			StartQueued();
			return state;
		}

		public void Stop(string name)
		{
			AnimationState state;
			if (_states.TryGetValue(name, out state))
			{
				state.Playing = false;
				state.normalizedTime = 0f;
			}
			StartQueued();
		}

		private void StartQueued()
		{
			foreach (var state in _states.Values)
			{
				if (!state.Queued)
				{
					continue;
				}
				var blocked = false;
				foreach (var other in _states.Values)
				{
					if (other != state && other.layer == state.layer && other.Running)
					{
						blocked = true;
					}
				}
				if (!blocked)
				{
					state.Queued = false;
					state.Playing = true;
				}
			}
		}
	}
}
