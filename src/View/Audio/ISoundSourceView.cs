/*
 * Play returns a float and by default is non-looping, at volume 1, pitch 1 and 3D.
 */
using Planet.Tools.Pool;
using UnityEngine;

namespace Planet.View.Audio
{
    public interface ISoundSourceView : IPoolable
    {
        AudioSource Source { get; }
        float Play(AudioClip clip, float maxDistance, bool isLoop = false, float volume = 1, float pitch = 1, bool is3D = true);
    }
}
