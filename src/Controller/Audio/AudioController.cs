/*
 * Turns game events into sound playback: each public method picks a clip from the injected IAudio
 * set and hands it to IAudioService, either as a 2D sound or at a world position. Most play
 * methods return early when Enabled is false, and GetRandomSound and PlayMaterialRandomSound
 * repeat that check, so clips chosen through them also stay silent. Mob events go through switches
 * on MobType that choose a clip array. Block events go through PlayMaterialRandomSound, which
 * falls back to stone sounds for unknown materials. Enemy footsteps are throttled per enemy id
 * using clip end times kept in a dictionary.
 */
using System.Collections.Generic;
using Planet.Tools;
using Planet.Enums;
using Planet.Enums.Audio;
using Planet.Model.Audio;
using Planet.Model.Options;
using Planet.Service.Audio;
using UnityEngine;

namespace Planet.Controller.Audio
{
    public class AudioController : IAudioController
    {
        private readonly IAudio _audio;
        private readonly IAudioService _audioService;
        private readonly IOptions _options;
        /// <summary>
        /// Maps each enemy id to the realtimeSinceStartup value before which another step sound for
        /// that enemy is skipped; an entry is created on the enemy's first step and overwritten on
        /// each later one.
        /// </summary>
        private Dictionary<long, float> _enemyStepClipEndTime = new Dictionary<long, float>();

        public AudioController(IAudioService audioService, IAudio audio, IOptions options)
        {
            _audioService = audioService;
            _audio = audio;
            _options = options;
            // Sounds start enabled; Enabled gates most play methods but none of the Stop methods,
            // so stopping always reaches the service.
            Enabled = true;
        }

        /// <summary>
        /// There is no Enabled check here, so the bonus clip is handed to the service even while
        /// sounds are disabled; the same holds for button clicks, item breaks, bow shots, bow
        /// pulling and throwing.
        /// </summary>
        public void PlayBonusReceive()
        {
            _audioService.Play2DSoundAudioClip(_audio.BonusReceive);
        }

        public bool Enabled { get; set; }

        public void StopSounds()
        {
            _audioService.StopSounds();
        }

        public void StopPullingBow()
        {
            _audioService.StopAudioClip(_audio.PullingBow);
        }

        public void PlayAppeared(byte blockId)
        {
            if (!Enabled)
                return;

            // Passes a fixed volume of 1 and speed of 1, so unlike steps and hits this volume is
            // not scaled by the SoundVolume option.
            PlayMaterialRandomSound(blockId, 1, 1);
        }

        public void PlayButtonClick()
        {
            _audioService.Play2DSoundAudioClip(_audio.ButtonClick);
        }

        public void PlayBreakItem()
        {
            _audioService.Play2DSoundAudioClip(_audio.BreakItem);
        }

        public void PlayBowShot(Vector3 position = new Vector3())
        {
            _audioService.Play2DSoundAudioClip(_audio.BowShot);
        }

        public void PlayDoorClose()
        {
            if (!Enabled)
                return;

            _audioService.Play2DSoundAudioClip(_audio.DoorClose);
        }

        public void PlayDoorOpen()
        {
            if (!Enabled)
                return;

            _audioService.Play2DSoundAudioClip(_audio.DoorOpen);
        }

        public void PlayEnemyDying(Vector3 position = new Vector3())
        {
            if (!Enabled)
                return;

            _audioService.PlaySoundAudioClip(_audio.EnemyDying, position);
        }

        public void PlayGrounded()
        {
            if (!Enabled)
                return;

            _audioService.Play2DSoundAudioClip(_audio.JumpEnd);
        }

        public void PlayGurgleWater()
        {
            if (!Enabled)
                return;

            _audioService.Play2DSoundAudioClip(_audio.Gurgle);
        }

        public void PlayHit(byte blockId)
        {
            if (!Enabled)
                return;

            // Volume is a fifth of the SoundVolume option, so an option value of 0.5 gives 0.1.
            // The speed of 0.65 is what sets hits apart from steps, which use the same volume at
            // speed 1.
            PlayMaterialRandomSound(blockId, 0.2f * _options.SoundVolume, 0.65f);
        }

        public void PlayJump()
        {
            if (!Enabled)
                return;

            _audioService.Play2DSoundAudioClip(_audio.JumpBegin);
        }

        public void PlayPain()
        {
            if (!Enabled)
                return;

            // GetRandomSound returns null for an empty or missing Pain array, and that null is
            // passed straight to the service.
            _audioService.Play2DSoundAudioClip(GetRandomSound(_audio.Pain));
        }

        public void PlaySplashPotion(Vector3 position = new Vector3())
        {
            if (!Enabled)
                return;

            _audioService.PlaySoundAudioClip(GetRandomSound(_audio.SplashPotion), position);
        }

        public void PlaySplashPotionInWater(Vector3 position = new Vector3())
        {
            if (!Enabled)
                return;

            _audioService.PlaySoundAudioClip(GetRandomSound(_audio.SplashPotionInWater), position);
        }

        public void PlaySuffocation(Vector3? position = null)
        {
            if (!Enabled)
                return;

            // Without a position the clip plays as a 2D sound; with one, it plays in the world at
            // that point.
            if(!position.HasValue)
                _audioService.Play2DSoundAudioClip(_audio.Suffocate);
            else
                _audioService.PlaySoundAudioClip(_audio.Suffocate, position.Value);
        }

        public void PlayPhotoShoot()
        {
            if (!Enabled)
                return;

            _audioService.Play2DSoundAudioClip(_audio.PhotoShoot);
        }

		public void PlayPickup()
		{
		    if (!Enabled)
		        return;

		    _audioService.Play2DSoundAudioClip(_audio.PickupBlockDrop);
		}

        /// <summary>
        /// Not gated by Enabled; StopPullingBow stops the same PullingBow clip.
        /// </summary>
        public void PlayPullingBow()
        {
            _audioService.Play2DSoundAudioClip(_audio.PullingBow);
        }

		public void PlayThrowing()
		{
			_audioService.Play2DSoundAudioClip(_audio.Throw);
		}

		public void PlayPutBlock()
		{
			if (!Enabled)
				return;

			_audioService.Play2DSoundAudioClip(_audio.PutBlock);
		}

		public void PlayRemoveBlock()
		{
			if (!Enabled)
				return;

			_audioService.Play2DSoundAudioClip(_audio.RemoveBlock);
		}

        public void PlaySlash(Vector3 position = new Vector3())
        {
            if (!Enabled)
                return;

            _audioService.PlaySoundAudioClip(_audio.Slash, position);
        }

        public void PlayStep(byte blockId)
        {
            if (!Enabled)
                return;

            PlayMaterialRandomSound(blockId, 0.2f * _options.SoundVolume, 1f);
        }

        /// <summary>
        /// Does not check Enabled itself. When sounds are disabled, PlayMaterialRandomSound returns
        /// 0, so the stored end time becomes the current time and nothing is throttled.
        /// </summary>
        public void PlayEnemyStep(long enemyId, byte blockId, Vector3 position)
        {
            // A new enemy starts at 0, which is never later than realtimeSinceStartup, so its
            // first step always reaches playback.
            if (!_enemyStepClipEndTime.ContainsKey(enemyId))
                _enemyStepClipEndTime[enemyId] = 0f;

            // Skips the step while the enemy's previous step clip has not reached its end time, so
            // the steps of one enemy do not overlap.
            if (_enemyStepClipEndTime[enemyId] > Time.realtimeSinceStartup)
                return;

            var volume = 0.2f * _options.SoundVolume;
            var speed = 1f;

            // The true flag routes the sound to the 3D call at the enemy's position, and the
            // returned float is used as the clip's length in seconds.
            var time = PlayMaterialRandomSound(blockId, volume, speed, position, true);

            // Example: at 12.0 s with a returned 0.45, later steps of this enemy are skipped until
            // 12.45 s. A return of 0, when no sound is found, leaves no gap.
            _enemyStepClipEndTime[enemyId] = Time.realtimeSinceStartup + time;
        }

        public void PlayRain(Vector3 position = new Vector3())
        {
            // Passes true as the third argument, where the other positional calls pass false or
            // nothing. StopRain ends this clip, and neither method checks Enabled.
            _audioService.PlaySoundAudioClip(_audio.Rain, position, true);
        }

        public void PlayLightning(Vector3 position = new Vector3())
        {
            if (!Enabled)
                return;

            _audioService.PlaySoundAudioClip(_audio.Lightning, position, false, null, 0, 1, 100);
        }

        public void StopRain()
        {
            _audioService.StopAudioClip(_audio.Rain);
        }

        public void PlayLavaFlow(Vector3 position)
        {
            if (!Enabled)
                return;

            _audioService.PlaySoundAudioClip(_audio.LavaFlow, position);
        }

        public void PlayWaterFlow(Vector3 position)
        {
            if (!Enabled)
                return;

            _audioService.PlaySoundAudioClip(_audio.WaterFlow, position);
        }

        public void StopLavaFlow()
        {
            _audioService.StopAudioClip(_audio.LavaFlow);
        }

        public void StopWaterFlow()
        {
            _audioService.StopAudioClip(_audio.WaterFlow);
        }

        public void PlayNotification()
        {
            if (!Enabled)
                return;

            _audioService.Play2DSoundAudioClip(_audio.Notification);
        }

        public void PlayWarning()
        {
            if (!Enabled)
                return;

            _audioService.Play2DSoundAudioClip(_audio.Blocker);
        }

        public void PlayCoins()
        {
            if (!Enabled)
                return;

            _audioService.Play2DSoundAudioClip(_audio.Coins);
        }

        public void PlayTNTExplosion(Vector3 position = new Vector3())
        {
            if (!Enabled)
                return;

            _audioService.PlaySoundAudioClip(_audio.TNTExplosion, position);
        }

        public void PlayFireExtinguishing(Vector3 position = new Vector3())
        {
            if (!Enabled)
                return;

            _audioService.PlaySoundAudioClip(_audio.FireExtinguishing, position);
        }

        public void PlaySnowball(Vector3 position = new Vector3())
        {
            if (!Enabled)
                return;

            _audioService.PlaySoundAudioClip(_audio.Snowball, position);
        }

        public void PlayTensioningBow(Vector3 position = new Vector3())
        {
            if (!Enabled)
                return;

            _audioService.PlaySoundAudioClip(_audio.TensioningBow, position);
        }

        public void PlayAttack(MobType mobType, Vector3 position = new Vector3())
        {
            if (!Enabled)
                return;

            // Mob types without a case leave sounds null, so GetRandomSound yields null and a null
            // clip is handed to the service.
            AudioClip[] sounds = null;
            switch (mobType)
            {
                case MobType.ZombiePigman:
                case MobType.ZombiePigmanBaby:
                case MobType.ZombieBaby:
                case MobType.Zombie:
                case MobType.Creeper:
                    // Creeper and both pigman kinds share the zombie attack clips.
                    sounds = _audio.ZombieAttack;
                    break;

                case MobType.Wolfling:
                case MobType.Wolf:
                    sounds = _audio.WolfAttack;
                    break;
                case MobType.Enderman:
                    // The Enderman uses its scream clips as its attack sound.
                    sounds = _audio.EndermanScream;
                    break;
            }

            _audioService.PlaySoundAudioClip(GetRandomSound(sounds), position);
        }

        public void PlayRandomDie(MobType mobType, Vector3 position = new Vector3())
        {
            if (!Enabled)
                return;

            // Types without a case, such as Rabbit? no: any MobType not listed below leaves sounds
            // null and passes a null clip on.
            AudioClip[] sounds = null;
            switch (mobType)
            {
                case MobType.ZombiePigman:
                case MobType.Zombie:
                case MobType.Creeper:
                    sounds = _audio.ZombieDie;
                    break;

                // Baby zombies and baby pigmen have their own death clips, while the adults and
                // Creeper share ZombieDie.
                case MobType.ZombiePigmanBaby:
                case MobType.ZombieBaby:
                    sounds = _audio.ZombieBabyDie;
                    break;

                case MobType.Spider:
                    sounds = _audio.SpiderDie;
                    break;

                case MobType.Rabbit:
                    sounds = _audio.RabbitDie;
                    break;

                case MobType.Witch:
                    sounds = _audio.WitchDeath;
                    break;

                case MobType.OcelotKitten:
                case MobType.Ocelot:
                    sounds = _audio.OcelotDie;
                    break;

                case MobType.Wolfling:
                case MobType.Wolf:
                    sounds = _audio.WolfDie;
                    break;

                case MobType.Enderman:
                    sounds = _audio.EndermanDie;
                    break;

                case MobType.Ghast:
                    sounds = _audio.GhastDie;
                    break;
            }

            _audioService.PlaySoundAudioClip(GetRandomSound(sounds), position);
        }

        public void PlayWitchAmbient(Vector3 position = new Vector3())
        {
            if (!Enabled)
                return;

            _audioService.PlaySoundAudioClip(GetRandomSound(_audio.WitchAmbient), position);
        }

        public void PlayGhastFireball(Vector3 position = new Vector3())
        {
            if (!Enabled)
                return;

            _audioService.PlaySoundAudioClip(GetRandomSound(_audio.GhastFireBall), position);
        }

        public void PlayWitchThrow(Vector3 position = new Vector3())
        {
            if (!Enabled)
                return;

            _audioService.PlaySoundAudioClip(GetRandomSound(_audio.WitchThrow), position);
        }

        public void PlayWitchDrink(Vector3 position = new Vector3())
        {
            if (!Enabled)
                return;

            _audioService.PlaySoundAudioClip(GetRandomSound(_audio.WitchDrink), position);
        }

        /// <summary>
        /// Private and called only from MobScared, which sends the mob types it lists here, so hurt
        /// sounds double as scared sounds.
        /// </summary>
        private void PlayRandomHurt(MobType mobType, Vector3 position = new Vector3())
        {
            if (!Enabled)
                return;

            AudioClip[] sounds = null;
            switch (mobType)
            {
                case MobType.ZombiePigman:
                case MobType.Zombie:
                case MobType.Creeper:
                    sounds = _audio.ZombieHurt;
                    break;

                case MobType.ZombiePigmanBaby:
                case MobType.ZombieBaby:
                    sounds = _audio.ZombieBabyHurt;
                    break;

                case MobType.Spider:
                    sounds = _audio.SpiderHurt;
                    break;

                case MobType.Rabbit:
                    sounds = _audio.RabbitHurt;
                    break;

                case MobType.Witch:
                    sounds = _audio.WitchHurt;  
                    break;

                case MobType.OcelotKitten:
                case MobType.Ocelot:
                    sounds = _audio.OcelotHurt;
                    break;

                case MobType.Wolfling:
                case MobType.Wolf:
                    sounds = _audio.WolfHurt;
                    break;

                case MobType.Enderman:
                    sounds = _audio.EndermanHurt;
                    break;

                case MobType.Ghast:
                    sounds = _audio.GhastHit;
                    break;
            }

            _audioService.PlaySoundAudioClip(GetRandomSound(sounds), position);
        }

        /// <summary>
        /// Fallback used by MobIdle when IAudio offers no dedicated idle clip. Types without a
        /// case, Witch among them, return null.
        /// </summary>
        private AudioClip GetRandomIdle(MobType mobType)
        {
            AudioClip[] sounds = null;
            switch (mobType)
            {
                case MobType.ZombiePigman:
                case MobType.Zombie:
                case MobType.Creeper:
                    sounds = _audio.ZombieIdle;
                    break;

                case MobType.ZombiePigmanBaby:
                case MobType.ZombieBaby:
                    sounds = _audio.ZombieBabyIdle;
                    break;

                case MobType.Spider:
                    sounds = _audio.SpiderIdle;
                    break;

                case MobType.Rabbit:
                    sounds = _audio.RabbitIdle;
                    break;

                case MobType.OcelotKitten:
                case MobType.Ocelot:
                    sounds = _audio.OcelotIdle;
                    break;

                case MobType.Wolfling:
                case MobType.Wolf:
                    sounds = _audio.WolfIdle;
                    break;

                case MobType.Enderman:
                    sounds = _audio.EndermanIdle;
                    break;

                case MobType.Ghast:
                    sounds = _audio.GhastIdle;
                    break;
            }

            return GetRandomSound(sounds);
        }

        public void MobIdle(MobType mobType, Vector3 position = new Vector3())
        {
            if (!Enabled)
                return;

            // A clip from _audio.GetMobIdle takes precedence; only when it is null does the
            // null-coalescing fallback pick randomly from the per-type arrays.
            var audioClip = _audio.GetMobIdle(mobType) ?? GetRandomIdle(mobType);

            _audioService.PlaySoundAudioClip(audioClip, position, false, null, 0, 1, mobType == MobType.Ghast ? 60 : 15);
        }

        public void MobScared(MobType mobType, Vector3 position = new Vector3())
        {
            if (!Enabled)
                return;

            // The listed mob types reuse their hurt sounds as the scared sound. Any other type
            // asks IAudio for a dedicated clip through GetMobScared.
            switch (mobType)
            {
                case MobType.Witch:
                case MobType.Ocelot:
                case MobType.OcelotKitten:
                case MobType.Enderman:
                case MobType.Wolf:
                case MobType.Wolfling:
                case MobType.ZombiePigman:
                case MobType.Ghast:
                case MobType.ZombiePigmanBaby:
                case MobType.Zombie:
                case MobType.ZombieBaby:
                case MobType.Spider:
                case MobType.Creeper:
                case MobType.Rabbit:
                    PlayRandomHurt(mobType, position);
                    break;
				default:
					_audioService.PlaySoundAudioClip(_audio.GetMobScared(mobType), position);
					break;
            }
        }

        /// <summary>
        /// Returns the float that the service's play call returns, or 0 when sounds are disabled or
        /// no material clip array is found. PlayEnemyStep relies on that value as the clip length.
        /// </summary>
        private float PlayMaterialRandomSound(byte blockId, float volume, float speed, Vector3 position = new Vector3(), bool is3D = false)
		{
			if (!Enabled)
				return 0;

			// The lookup key is the block id's numeric value cast through MaterialType to short.
			// An id with no entry plays the Stone sounds instead, and if there is no Stone entry
			// either, nothing plays.
			if (!_audio.MaterialSounds.ContainsKey((short)(MaterialType)blockId))
			{
				if (_audio.MaterialSounds.ContainsKey((short)MaterialType.Stone))
				{
					// Reassigning blockId makes the lookup below read the Stone entry.
					blockId = (byte)MaterialType.Stone;
				}
				else
				{
					return 0;
				}
			}
					
			var sound = _audio.MaterialSounds[(short)blockId];
				
			// A null clip array returns 0 without calling the service.
			if (sound == null)
				return 0;

			// Only the 3D path uses position; the 2D call ignores it.
			if (is3D)
			{
				return _audioService.PlaySoundAudioClip(GetRandomSound(sound), position, false, volume, 0, speed);
			}
            return _audioService.Play2DSoundAudioClip(GetRandomSound(sound), false, volume, 0, speed);
        }

		/// <summary>
		/// Returns null both when sounds are disabled and when the array is null or empty, and
		/// every caller passes that null on without checking it.
		/// </summary>
		private AudioClip GetRandomSound(AudioClip[] sounds)
		{
			if (!Enabled)
				return null;

		    if (sounds == null || sounds.Length == 0)
		        return null;
			
			return sounds.GetRandomItem();
		}
	}
}
