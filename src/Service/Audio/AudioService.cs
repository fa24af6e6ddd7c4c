namespace Planet.Service.Audio
{
    using System.Collections.Generic;
    using Planet.Service.Options;
    using Planet.Tools.Pool;
    using Planet.View.Audio;
    using Uniject.Impl;
    using UnityEngine;

    /// <summary>
    /// Plays clips on sound sources taken from a pool, in the scene (3D) or flat (2D). A source
    /// goes back to the pool when its clip has played, or when it is stopped; a looping clip
    /// plays until stopped. A delayed clip starts after its delay. While paused, no clip starts
    /// and the clips under way do not run down.
    /// </summary>
    public class AudioService : IAudioService
    {
        private readonly IOptionsService _optionsService;
        private readonly GameObjectPool<ISoundSourceView> _pool;
        private readonly List<Sound> _sounds = new List<Sound>();
        private bool _paused;
        private float _pausedAt;

        public AudioService(IGameObjectPoolFactory gameObjectPoolFactory, IOptionsService optionsService,
            IUnityEventService unityEventService)
        {
            _optionsService = optionsService;
            _pool = gameObjectPoolFactory.CreateSoundSourcePool();
            unityEventService.Update += UnityEventServiceOnUpdate;
        }

        public bool IsPlaying(AudioClip clip)
        {
            return _sounds.Exists(sound => sound.Clip == clip && sound.Source != null);
        }

        public void PauseSounds()
        {
            if (_paused)
            {
                return;
            }
            _paused = true;
            _pausedAt = Time.time;
        }

        public void ResumeSounds()
        {
            if (!_paused)
            {
                return;
            }
            _paused = false;
            float pause = Time.time - _pausedAt;
            foreach (Sound sound in _sounds)
            {
                sound.Time += pause;
            }
        }

        /// <summary>
        /// Lets clips play again after StopSounds or PauseSounds.
        /// </summary>
        public void PlaySounds()
        {
            ResumeSounds();
        }

        public float PlaySoundAudioClip(AudioClip clip, Vector3 position = default(Vector3), bool isLoop = false,
            float? volume = null, float delay = 0f, float pitch = 1f, float maxDistance = 15)
        {
            return Play(clip, position, true, isLoop, volume, delay, pitch, maxDistance);
        }

        public float Play2DSoundAudioClip(AudioClip clip, bool isLoop = false, float? volume = null, float delay = 0f,
            float pitch = 1f)
        {
            return Play(clip, default(Vector3), false, isLoop, volume, delay, pitch, 0f);
        }

        public void StopAudioClip(AudioClip clip)
        {
            for (int i = _sounds.Count - 1; i >= 0; i--)
            {
                if (_sounds[i].Clip == clip)
                {
                    Stop(i);
                }
            }
        }

        public void StopSounds()
        {
            for (int i = _sounds.Count - 1; i >= 0; i--)
            {
                Stop(i);
            }
        }

        /// <summary>
        /// Returns how long the clip plays; for a delayed clip, how long until it starts.
        /// </summary>
        private float Play(AudioClip clip, Vector3 position, bool is3D, bool isLoop, float? volume, float delay,
            float pitch, float maxDistance)
        {
            if (clip == null || _paused)
            {
                return 0f;
            }
            var sound = new Sound
            {
                Clip = clip,
                Position = position,
                Is3D = is3D,
                IsLoop = isLoop,
                Volume = volume ?? _optionsService.Options.SoundVolume,
                Pitch = pitch,
                MaxDistance = maxDistance
            };
            _sounds.Add(sound);
            if (delay > 0f)
            {
                sound.Time = Time.time + delay;
                return delay;
            }
            return Start(sound);
        }

        private float Start(Sound sound)
        {
            ISoundSourceView source = _pool.Get();
            source.Obj.Transform.Position = sound.Position;
            sound.Source = source;
            float duration = source.Play(sound.Clip, sound.MaxDistance, sound.IsLoop, sound.Volume, sound.Pitch, sound.Is3D);
            sound.Time = Time.time + duration;
            return duration;
        }

        private void Stop(int index)
        {
            Sound sound = _sounds[index];
            _sounds.RemoveAt(index);
            if (sound.Source != null)
            {
                sound.Source.Source.Stop();
                _pool.Put(sound.Source);
            }
        }

        private void UnityEventServiceOnUpdate()
        {
            if (_paused)
            {
                return;
            }
            float now = Time.time;
            for (int i = _sounds.Count - 1; i >= 0; i--)
            {
                Sound sound = _sounds[i];
                if (sound.Time > now)
                {
                    continue;
                }
                if (sound.Source == null)
                {
                    Start(sound);
                }
                else if (!sound.IsLoop)
                {
                    Stop(i);
                }
            }
        }

        /// <summary>
        /// A clip asked for: waiting for its delay while it has no source, then playing until Time.
        /// </summary>
        private class Sound
        {
            public AudioClip Clip;
            public Vector3 Position;
            public bool Is3D;
            public bool IsLoop;
            public float Volume;
            public float Pitch;
            public float MaxDistance;
            public ISoundSourceView Source;
            public float Time;
        }
    }
}
