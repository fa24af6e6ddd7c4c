using Planet.View.Game.Shared;
using Uniject;
using Uniject.Impl;
using UnityEngine;

namespace Planet.View.Audio
{
    /// <summary>
    /// Pooled audio source that plays one clip at a time where it is placed.
    /// </summary>
    public class SoundSourceView : RuntimeInstantiatedItem, ISoundSourceView
    {
        [Specify]
        private AudioSource _source;

        public SoundSourceView([Resource("Prefabs/SoundSource", ScenePath = "ActiveGameObject")] TestableGameObject obj)
            : base(obj)
        {
        }

        public AudioSource Source
        {
            get { return _source; }
        }

        /// <summary>
        /// Plays the clip and returns how long it lasts at that pitch; a looping sound lasts until
        /// it is stopped. A 3D sound fades out to silence at maxDistance.
        /// </summary>
        public float Play(AudioClip clip, float maxDistance, bool isLoop = false, float volume = 1, float pitch = 1, bool is3D = true)
        {
            _source.clip = clip;
            _source.loop = isLoop;
            _source.volume = volume;
            _source.pitch = pitch;
            _source.spatialBlend = is3D ? 1f : 0f;
            _source.maxDistance = maxDistance;
            _source.Play();
            return clip == null || pitch <= 0 ? 0f : clip.length / pitch;
        }

        public void OnGetFromPool()
        {
            Enabled = true;
        }

        public void OnPutToPool()
        {
            _source.Stop();
            _source.clip = null;
            Enabled = false;
        }
    }
}
