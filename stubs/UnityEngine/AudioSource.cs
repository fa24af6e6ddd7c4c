// Part of the engine stand-in: a sound source holding its clip and settings; it plays no sound, and a blank clip lasts no time, so it is never busy.
namespace UnityEngine
{
	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }

		public float spatialBlend { get; set; }

		public bool loop { get; set; }

		public float volume { get; set; } = 1f;

		public float pitch { get; set; } = 1f;

		public float maxDistance { get; set; } = 500f;

		public bool isPlaying { get { return false; } }

		public void Play()
		{
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
		}

		public void Stop()
		{
		}
	}
}
