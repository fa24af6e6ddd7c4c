// Part of the engine stand-in: the play settings of one clip of an Animation component.
namespace UnityEngine
{
	public sealed class AnimationState
	{
		internal AnimationState(string name)
		{
			this.name = name;
			clip = new AnimationClip { name = name };
			speed = 1f;
			wrapMode = WrapMode.Once;
		}

		public string name { get; private set; }

		public AnimationClip clip { get; private set; }

		public float speed { get; set; }

		public WrapMode wrapMode { get; set; }

		public int layer { get; set; }

		public float normalizedTime { get; set; }

		internal bool Playing { get; set; }

		internal bool Queued { get; set; }

		// The clip is blank (length 0): a once-through state ends as soon as it starts, a looping one goes on until stopped.
		internal bool Running { get { return Playing && (wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong); } }
	}
}
