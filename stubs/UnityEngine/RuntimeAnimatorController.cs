// Part of the engine stand-in: the state machine asset an Animator runs; none is shipped, so the blank controller has no clips.
namespace UnityEngine
{
	public class RuntimeAnimatorController : Object
	{
		public AnimationClip[] animationClips { get { return new AnimationClip[0]; } }
	}
}
