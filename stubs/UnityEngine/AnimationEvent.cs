// Part of the engine stand-in: a named call placed at a time of an animation clip; it is held, not fired, since no clip plays.
namespace UnityEngine
{
	public sealed class AnimationEvent
	{
		public string functionName { get; set; }

		public float time { get; set; }
	}
}
