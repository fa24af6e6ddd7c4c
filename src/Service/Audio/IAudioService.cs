/*
 * Plays, pauses, resumes and stops sounds by AudioClip, either positioned in 3D or as 2D.
 */
namespace Planet.Service.Audio
{
    using UnityEngine;

    public interface IAudioService
    {
        bool IsPlaying(AudioClip clip);

        void PauseSounds();

        /// <summary>
        /// By default the clip plays at the origin, unlooped and undelayed, at pitch 1 and with a
        /// maximum distance of 15. A null volume leaves the level unspecified, and the call returns
        /// a float.
        /// </summary>
        float PlaySoundAudioClip(AudioClip clip, Vector3 position = default(Vector3), bool isLoop = false, float? volume = null, float delay = 0f, float pitch = 1f, float maxDistance = 15);

        void PlaySounds();

        void ResumeSounds();

        void StopAudioClip(AudioClip clip);

        void StopSounds();

        float Play2DSoundAudioClip(AudioClip clip, bool isLoop = false, float? volume = null, float delay = 0f, float pitch = 1f);
    }
}
