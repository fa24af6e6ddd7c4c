/*
 * Declares the sound calls a game audio controller offers. These are an on/off switch, one-shot
 * effects for player, block, mob, weather and interface events, and paired Play and Stop calls for
 * looping sounds such as water flow, lava flow, rain and bow pulling. Most positional calls take a
 * Vector3 that defaults to default(Vector3). A caller that leaves the position out therefore
 * passes (0,0,0), not an absent value.
 */
using UnityEngine;

namespace Planet.Controller.Audio
{
    public interface IAudioController
    {
        bool Enabled { set; get; }

        void StopSounds();

        /// <summary>
        /// Stop calls for water flow, lava flow and bow pulling; their matching Play calls are
        /// declared further down.
        /// </summary>
        void StopWaterFlow();
        void StopLavaFlow();
        void StopPullingBow();

        void PlayAppeared(byte material);

        void PlayButtonClick();

        void PlayBreakItem();

        void PlayBowShot(Vector3 position = default(Vector3));

        void PlayGrounded();

        void PlayHit(byte blockId);

        void PlayJump();

        void PlayPickup();
        void PlayPullingBow();

        void PlayRain(Vector3 position = default(Vector3));

        void PlayLightning(Vector3 position = default(Vector3));

        void StopRain();

        void PlayStep(byte blockId);

        void PlayThrowing();

        /// <summary>
        /// The only call here that takes an entity id, passed along with the block id and a
        /// position that is required.
        /// </summary>
        void PlayEnemyStep(long enemyId, byte blockId, Vector3 position);

        void PlayPutBlock();

        void PlayRemoveBlock();

        void PlayEnemyDying(Vector3 position = default(Vector3));

        void PlayDoorOpen();
        
        void PlayGurgleWater();
        
        void PlayWaterFlow(Vector3 position);
        void PlayLavaFlow(Vector3 position);
        
        void PlayDoorClose();

        void PlayPain();

        void PlaySplashPotion(Vector3 position = default(Vector3));
        void PlaySplashPotionInWater(Vector3 position = default (Vector3));

        /// <summary>
        /// Unlike the other positional calls, this position is a nullable Vector3 defaulting to
        /// null, so an omitted position can be told apart from the origin.
        /// </summary>
        void PlaySuffocation(Vector3? position = null);

        void PlaySnowball(Vector3 position = default(Vector3));
        void PlayPhotoShoot();

        void PlaySlash(Vector3 position = default(Vector3));

        void PlayNotification();

        void PlayWarning();

        void PlayCoins();

        void PlayTNTExplosion(Vector3 position = default(Vector3));
        void PlayFireExtinguishing(Vector3 position = default(Vector3));

        void PlayTensioningBow(Vector3 position = default (Vector3));

        /// <summary>
        /// The mob calls choose their sound by MobType and take an optional position that defaults
        /// to (0,0,0).
        /// </summary>
        void PlayAttack(Enums.MobType mobType, Vector3 position = default(Vector3));

        void PlayRandomDie(Enums.MobType mobType, Vector3 position = default(Vector3));

        void MobIdle(Enums.MobType mobType, Vector3 position = default(Vector3));

        void MobScared(Enums.MobType mobType, Vector3 position = default(Vector3));

        void PlayWitchAmbient(Vector3 position = default(Vector3));

        void PlayGhastFireball(Vector3 position = default(Vector3));

        void PlayWitchThrow(Vector3 position = default(Vector3));

        void PlayWitchDrink(Vector3 position = default(Vector3));

        void PlayBonusReceive();
    }
}
