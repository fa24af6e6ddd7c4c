/*
 * Supplies every sound clip the game plays, grouped by source: interface, materials, blocks,
 * weapons, the player, mobs and weather. A single clip serves a sound that has one version. An
 * array holds several versions of the same sound, so a caller can choose among them on each play.
 * Two methods return a mob's idle or scared clip from its mob type.
 */
using System.Collections.Generic;
using Planet.Enums;
using UnityEngine;

namespace Planet.Model.Audio
{
    public interface IAudio
    {
        AudioClip ButtonClick { get; }
        /// <summary>
        /// Maps a short material id to that material's clip versions. Because this is a Dictionary,
        /// reading an id with no entry through the indexer throws KeyNotFoundException, so use
        /// TryGetValue when an id may be absent.
        /// </summary>
        Dictionary<short, AudioClip[]> MaterialSounds { get; }
        AudioClip BonusReceive { get; }
        AudioClip PickupBlockDrop { get; }

        /// <summary>
        /// Surface sounds, each stored as an array of versions rather than a single clip.
        /// </summary>
        AudioClip[] Gravel { get; }
        AudioClip[] Wood { get; }
        AudioClip[] Stone { get; }
        AudioClip[] Grass { get; }
        AudioClip[] Glass { get; }
        AudioClip[] StepsWater { get; }

        AudioClip Gurgle { get; }

        AudioClip WaterFlow { get; }
        AudioClip LavaFlow { get; }

        AudioClip PutBlock { get; }
        AudioClip RemoveBlock { get; }

        AudioClip DoorOpen { get; }
        AudioClip DoorClose { get; }

        AudioClip TensioningBow { get; }
        AudioClip TNTExplosion { get; }
        AudioClip FireExtinguishing { get; }

        AudioClip BreakItem { get; }

        AudioClip BowShot { get; }
        AudioClip PullingBow { get; }

        AudioClip Throw { get; }
        AudioClip JumpBegin { get; }
        AudioClip JumpEnd { get; }

        AudioClip PhotoShoot { get; }

        AudioClip EnemyDying { get; }
        AudioClip Suffocate { get; }
        /// <summary>
        /// Splash potion sounds, with a separate set for splashes that land in water.
        /// </summary>
        AudioClip[] SplashPotion { get; }
        AudioClip[] SplashPotionInWater { get; }

        // player
        AudioClip[] Pain { get; }

        // ---------- SWORD
        AudioClip Slash { get; }

        // Thrown
        AudioClip Snowball { get; }
        AudioClip Notification { get; }

        AudioClip Blocker { get; }
        AudioClip Coins { get; }

        // Zombie
        AudioClip[] ZombieAttack { get; }
        AudioClip[] ZombieDie { get; }
        AudioClip[] ZombieHurt { get; }
        AudioClip[] ZombieIdle { get; }

        // ZombieBaby
        AudioClip[] ZombieBabyDie { get; }
        AudioClip[] ZombieBabyHurt { get; }
        AudioClip[] ZombieBabyIdle { get; }

        // Rabbit
        AudioClip[] RabbitDie { get; }
        AudioClip[] RabbitHurt { get; }
        AudioClip[] RabbitIdle { get; }

        // Spider
        AudioClip[] SpiderDie { get; }
        AudioClip[] SpiderHurt { get; }
        AudioClip[] SpiderIdle { get; }

        // Witch
        AudioClip[] WitchAmbient { get; }
        AudioClip[] WitchDeath { get; }
        AudioClip[] WitchDrink { get; }
        AudioClip[] WitchHurt { get; }
        AudioClip[] WitchThrow { get; }

        // Ocelot
        AudioClip[] OcelotDie { get; }
        AudioClip[] OcelotHurt { get; }
        AudioClip[] OcelotIdle { get; }

        // Wolf
        AudioClip[] WolfAttack { get; }
        AudioClip[] WolfDie { get; }
        AudioClip[] WolfHurt { get; }
        AudioClip[] WolfIdle { get; }

        // Enderman
        AudioClip[] EndermanDie { get; }
        AudioClip[] EndermanHurt { get; }
        AudioClip[] EndermanIdle { get; }
        AudioClip[] EndermanPortal { get; }
        AudioClip[] EndermanScream { get; }
        /// <summary>
        /// Unlike the other Enderman sounds, the stare is a single clip, not an array.
        /// </summary>
        AudioClip EndermanStare { get; }

        // Ghast
        AudioClip[] GhastDie { get; }
        AudioClip[] GhastIdle { get; }
        AudioClip[] GhastHit { get; }
        AudioClip[] GhastFireBall { get; }

        /// <summary>
        /// These return one clip chosen by mob type, so callers need no per-mob property for idle
        /// or scared sounds.
        /// </summary>
        AudioClip GetMobIdle(MobType mobType);
        AudioClip GetMobScared(MobType mobType);

        // Enviroment
        AudioClip Rain { get; }
        AudioClip Lightning { get; }
    }
}
