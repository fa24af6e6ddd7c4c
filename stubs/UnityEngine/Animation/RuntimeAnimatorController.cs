// Part of the engine stand-in: the state machine asset an Animator runs; none is shipped, so it holds the clips given to it (none by default).
namespace UnityEngine
{
	public class RuntimeAnimatorController : Object
	{
		public AnimationClip[] animationClips { get; internal set; } = new AnimationClip[0];
	}
}
