// Part of the engine stand-in: the play settings of one clip of an Animation component.
namespace UnityEngine
{
	public sealed class AnimationState
	{
		internal AnimationState()
		{
			speed = 1f;
			wrapMode = WrapMode.Once;
		}

		public float speed { get; set; }

		public WrapMode wrapMode { get; set; }

		public int layer { get; set; }

		public float normalizedTime { get; internal set; }

		internal bool Playing { get; set; }

		internal bool Queued { get; set; }

		// The clip is blank (length 0): a once-through state ends as soon as it starts, a looping one goes on until stopped.
		internal bool Running { get { return Playing && (wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong); } }
	}
}
