// Part of the engine stand-in: a sound asset; sounds are not shipped, so a clip is a blank placeholder.
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		// A blank clip holds no samples.
		public float length { get { return 0f; } }
	}
}
