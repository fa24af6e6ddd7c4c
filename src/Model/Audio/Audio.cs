/*
 * Holds every sound clip the game loads from its Audio resources and exposes them as properties in
 * three forms: single clips, arrays of variants, and lookup tables. The constructor receives each
 * clip as a parameter tagged with a Resource path. It stores single clips directly and bundles
 * numbered variants into arrays. It then fills the per-mob dictionaries and builds the
 * per-material table from those arrays. Callers read the properties or call the two mob lookups,
 * and nothing here plays sound. Only the public mob dictionaries stay writable after construction,
 * and the only ordering need is that the material table comes after the arrays it references.
 */
namespace Planet.Model.Audio
{
    using System.Collections.Generic;

    using Uniject;
    using Uniject.Impl;
    using UnityEngine;

    using Enums;

    /// <summary>
    /// Implements IAudio. Its only logic is the constructor's grouping and the two null-returning
    /// mob lookups, so a new sound means a new constructor parameter with its Resource path plus an
    /// assignment in the body.
    /// </summary>
    public class Audio : IAudio
    {
        /// <summary>
        /// Speed and volume constants come in pairs that share a prefix: HitBlock pairs 0.65 speed
        /// with 0.2 volume, Normal keeps both at 1, and StepBlock keeps speed at 1 but drops volume
        /// to 0.2. They are compile-time constants, so code in other assemblies bakes the values in
        /// and must be rebuilt if they change.
        /// </summary>
        public const float HitBlockSpeed = 0.65f;
        public const float HitBlockVolume = 0.2f;

        public const float NormalSpeed = 1f;
        public const float NormalVolume = 1f;

        public const float StepBlockSpeed = 1f;
        public const float StepBlockVolume = 0.2f;


        /// <summary>
        /// Idle clip per mob type, keyed through MobTypeComparer rather than the default comparer.
        /// The field initializer runs before the constructor body, so the dictionary already exists
        /// when Chicken, Pig, Cow and Sheep are added. Unlike the properties it is a public
        /// writable field, so outside code may add or replace entries, and a second Add for the
        /// same type throws ArgumentException.
        /// </summary>
        public Dictionary<MobType, AudioClip> MobIdle = new Dictionary<MobType, AudioClip>(new MobTypeComparer());

        /// <summary>
        /// Scared counterpart of MobIdle, with the same comparer and the same four types. The two
        /// tables answer for the same keys unless outside code changes one of them.
        /// </summary>
        public Dictionary<MobType, AudioClip> MobScared = new Dictionary<MobType, AudioClip>(new MobTypeComparer());

        public AudioClip ButtonClick { get; private set; }

        /// <summary>
        /// Maps a short key to the clip variants for that material and is built last in the
        /// constructor. Several keys share one array instance, so the table holds references rather
        /// than copies. A change to an element shows up under every key that points at that array.
        /// </summary>
        public Dictionary<short, AudioClip[]> MaterialSounds { get; private set; }

        /// <summary>
        /// Single-clip properties from here on have private setters, so only this class can assign
        /// them.
        /// </summary>
        public AudioClip BonusReceive { get; private set; }

        public AudioClip PhotoShoot { get; private set; }

        public AudioClip PickupBlockDrop { get; private set; }

        public AudioClip DoorOpen { get; private set; }

        public AudioClip DoorClose { get; private set; }

        public AudioClip TensioningBow { get; private set; } //разтягивание

        public AudioClip TNTExplosion { get; private set; }

        public AudioClip BreakItem { get; private set; }

        public AudioClip BowShot { get; private set; }

        public AudioClip PullingBow { get; private set; }

        public AudioClip Throw { get; private set; }

        /// <summary>
        /// Material arrays hold four numbered variants each, except Glass and StepsWater, which
        /// wrap one clip so that every material can be read the same way, as an array.
        /// </summary>
        public AudioClip[] Gravel { get; private set; }

        public AudioClip[] Wood { get; private set; }

        public AudioClip[] Stone { get; private set; }

        public AudioClip[] Grass { get; private set; }

        public AudioClip[] Glass { get; private set; }

        public AudioClip[] StepsWater { get; private set; }

        /// <summary>
        /// Gurgle, WaterFlow and LavaFlow are single clips. WaterFlow and LavaFlow take the water
        /// and lava resources.
        /// </summary>
        public AudioClip Gurgle { get; private set; }

        public AudioClip WaterFlow { get; private set; }

        public AudioClip LavaFlow { get; private set; }

        public AudioClip PutBlock { get; private set; }

        public AudioClip RemoveBlock { get; private set; }

        public AudioClip JumpBegin { get; private set; }

        public AudioClip JumpEnd { get; private set; }

        public AudioClip EnemyDying { get; private set; }

        public AudioClip Suffocate { get; private set; }

        public AudioClip Snowball { get; private set; }

        /// <summary>
        /// Notification, Blocker and Coins load from the Audio/GUI folder, and Blocker's resource
        /// is the one named Warning.
        /// </summary>
        public AudioClip Notification { get; private set; }

        public AudioClip Blocker { get; private set; }

        public AudioClip Coins { get; private set; }



        /// <summary>
        /// Nine pain variants, Pain01 to Pain09, which sit at indexes 0 to 8 in that order.
        /// </summary>
        public AudioClip[] Pain { get; private set; }

        public AudioClip Slash { get; private set; }


        /// <summary>
        /// Three clips for an ordinary splash and seven for a splash in water. The lengths differ,
        /// so an index such as 5 is valid only for SplashPotionInWater.
        /// </summary>
        public AudioClip[] SplashPotion { get; private set; }

        public AudioClip[] SplashPotionInWater { get; private set; }



        /// <summary>
        /// Zombie arrays mix naming schemes. ZombieAttack holds the unnumbered zombie_attack clip
        /// plus numbers 1, 2 and 5, four entries in all. ZombieHurt puts the unnumbered Zombiehurt
        /// first and then 1 to 4, and ZombieIdle starts with the plain Zombie clip followed by idle
        /// 1 to 5, six entries in all.
        /// </summary>
        public AudioClip[] ZombieAttack { get; private set; }

        public AudioClip[] ZombieDie { get; private set; }

        public AudioClip[] ZombieHurt { get; private set; }

        public AudioClip[] ZombieIdle { get; private set; }



        /// <summary>
        /// Baby zombie sets are separate from the adult ones and hold six die, six hurt and four
        /// idle variants.
        /// </summary>
        public AudioClip[] ZombieBabyDie { get; private set; }

        public AudioClip[] ZombieBabyHurt { get; private set; }

        public AudioClip[] ZombieBabyIdle { get; private set; }



        /// <summary>
        /// Rabbit and spider each have two die variants and four hurt variants. Rabbit has two idle
        /// clips and spider has four.
        /// </summary>
        public AudioClip[] RabbitDie { get; private set; }

        public AudioClip[] RabbitHurt { get; private set; }

        public AudioClip[] RabbitIdle { get; private set; }



        public AudioClip[] SpiderDie { get; private set; }

        public AudioClip[] SpiderHurt { get; private set; }

        public AudioClip[] SpiderIdle { get; private set; }



        /// <summary>
        /// Witch arrays come from the Witch subfolders: three ambient, eight death, six drink,
        /// seven hurt and six throw variants.
        /// </summary>
        public AudioClip[] WitchAmbient { get; private set; }

        public AudioClip[] WitchDeath { get; private set; }

        public AudioClip[] WitchDrink { get; private set; }

        public AudioClip[] WitchHurt { get; private set; }

        public AudioClip[] WitchThrow { get; private set; }



        /// <summary>
        /// OcelotDie wraps its only clip in a one-element array so that it reads like the other
        /// ocelot sets, which hold four hurt and seven idle variants.
        /// </summary>
        public AudioClip[] OcelotDie { get; private set; }

        public AudioClip[] OcelotHurt { get; private set; }

        public AudioClip[] OcelotIdle { get; private set; }



        /// <summary>
        /// WolfAttack is a one-element array, and die, hurt and idle hold two clips each.
        /// </summary>
        public AudioClip[] WolfAttack { get; private set; }

        public AudioClip[] WolfDie { get; private set; }

        public AudioClip[] WolfHurt { get; private set; }

        public AudioClip[] WolfIdle { get; private set; }



        /// <summary>
        /// Enderman clips load from short names such as Hit/h1 and Idle/I1. Stare stays a single
        /// clip, and the rest are arrays, with Death wrapped as one element.
        /// </summary>
        public AudioClip[] EndermanDie { get; private set; }

        public AudioClip[] EndermanHurt { get; private set; }

        public AudioClip[] EndermanIdle { get; private set; }

        public AudioClip EndermanStare { get; private set; }

        public AudioClip[] EndermanPortal { get; private set; }

        public AudioClip[] EndermanScream { get; private set; }



        /// <summary>
        /// GhastIdle merges two idle clips with three moan clips into five entries, so any index
        /// over it may return either kind. Die and Hit are one-element arrays, and FireBall holds
        /// three clips.
        /// </summary>
        public AudioClip[] GhastDie { get; private set; }

        public AudioClip[] GhastIdle { get; private set; }

        public AudioClip[] GhastFireBall { get; private set; }

        public AudioClip[] GhastHit { get; private set; }



        /// <summary>
        /// Returns the idle clip registered for the mob type, or null when the type has no entry.
        /// For example, any type other than the four the constructor adds returns null unless
        /// outside code has added it. Callers must handle null, since no exception is raised.
        /// </summary>
        public AudioClip GetMobIdle(MobType mobType)
        {
            // ContainsKey and the indexer each do a lookup through MobTypeComparer. The check
            // keeps the indexer from throwing KeyNotFoundException for an unregistered type.
            return this.MobIdle.ContainsKey(mobType) == true ? this.MobIdle[mobType] : null;
        }

        /// <summary>
        /// Same pattern as GetMobIdle but over MobScared: a registered type yields its scared clip
        /// and any other type yields null.
        /// </summary>
        public AudioClip GetMobScared(MobType mobType)
        {
            return this.MobScared.ContainsKey(mobType) == true ? this.MobScared[mobType] : null;
        }

        /// <summary>
        /// Weather and fire sounds are single clips, assigned in the constructor with the other
        /// singles.
        /// </summary>
        public AudioClip Rain { get; private set; }

        public AudioClip Lightning { get; private set; }

        public AudioClip FireExtinguishing { get; private set; }

        /// <summary>
        /// Every parameter carries a Resource attribute with a path under Audio, and the clips
        /// arrive as arguments, so the body does no loading of its own and only stores or groups
        /// them. Adding a sound means adding a parameter here and an assignment in the body below.
        /// </summary>
        public Audio(
            [Resource("Audio/button-30")] AudioClip buttonClick,
            [Resource("Audio/door_open")] AudioClip doorOpen,
            [Resource("Audio/door_close")] AudioClip doorClose,
            [Resource("Audio/tnt_explosion")] AudioClip tntExplosion,
            [Resource("Audio/jump")] AudioClip jumpBegin,
            [Resource("Audio/grounded")] AudioClip jumpEnd,
            [Resource("Audio/pop")] AudioClip pickupBlockDrop,

            [Resource("Audio/glass")] AudioClip glass,

            [Resource("Audio/wood1")] AudioClip wood1,
            [Resource("Audio/wood2")] AudioClip wood2,
            [Resource("Audio/wood3")] AudioClip wood3,
            [Resource("Audio/wood4")] AudioClip wood4,

            [Resource("Audio/stone1")] AudioClip stone1,
            [Resource("Audio/stone2")] AudioClip stone2,
            [Resource("Audio/stone3")] AudioClip stone3,
            [Resource("Audio/stone4")] AudioClip stone4,

            [Resource("Audio/gravel1")] AudioClip gravel1,
            [Resource("Audio/gravel2")] AudioClip gravel2,
            [Resource("Audio/gravel3")] AudioClip gravel3,
            [Resource("Audio/gravel4")] AudioClip gravel4,

            [Resource("Audio/grass1")] AudioClip grass1,
            [Resource("Audio/grass2")] AudioClip grass2,
            [Resource("Audio/grass3")] AudioClip grass3,
            [Resource("Audio/grass4")] AudioClip grass4,

            [Resource("Audio/photoshoot")] AudioClip photoShoot,

            [Resource("Audio/gurgle")] AudioClip gurgle,
            [Resource("Audio/water")] AudioClip water,
            [Resource("Audio/lava")] AudioClip lava,
            [Resource("Audio/Blocks/PutBlock")] AudioClip putBlock,
            [Resource("Audio/Blocks/RemoveBlock")] AudioClip removeBlock,
            [Resource("Audio/steps_water")] AudioClip stepsWater,

            [Resource("Audio/suffocate")] AudioClip suffocate,

            [Resource("Audio/Pain01")] AudioClip pain1,
            [Resource("Audio/Pain02")] AudioClip pain2,
            [Resource("Audio/Pain03")] AudioClip pain3,
            [Resource("Audio/Pain04")] AudioClip pain4,
            [Resource("Audio/Pain05")] AudioClip pain5,
            [Resource("Audio/Pain06")] AudioClip pain6,
            [Resource("Audio/Pain07")] AudioClip pain7,
            [Resource("Audio/Pain08")] AudioClip pain8,
            [Resource("Audio/Pain09")] AudioClip pain9,
            [Resource("Audio/slash")] AudioClip slash,
            [Resource("Audio/enemyDying")] AudioClip enemyDying,

            [Resource("Audio/GUI/Notification")] AudioClip notification,
            [Resource("Audio/GUI/Warning")] AudioClip blocker,
            [Resource("Audio/GUI/Coins")] AudioClip coins,

            [Resource("Audio/chicken_idle")] AudioClip chickenIdle,
            [Resource("Audio/chicken_scared")] AudioClip chickenScared,
            [Resource("Audio/pig")] AudioClip pig,
            [Resource("Audio/pig_scared")] AudioClip pigScared,
            [Resource("Audio/cow")] AudioClip cow,
            [Resource("Audio/cow_scared")] AudioClip cowScared,
            [Resource("Audio/sheep")] AudioClip sheep,
            [Resource("Audio/sheep_scared")] AudioClip sheepScared,

            [Resource("Audio/Zombie")] AudioClip zombie,
            [Resource("Audio/zombie_attack")] AudioClip zombieAttack,
            [Resource("Audio/zombie_attack1")] AudioClip zombieAttack1,
            [Resource("Audio/zombie_attack2")] AudioClip zombieAttack2,
            [Resource("Audio/zombie_attack5")] AudioClip zombieAttack5,
            [Resource("Audio/zombie_die1")] AudioClip zombieDie1,
            [Resource("Audio/zombie_die2")] AudioClip zombieDie2,
            [Resource("Audio/zombie_die3")] AudioClip zombieDie3,
            [Resource("Audio/zombie_die4")] AudioClip zombieDie4,
            [Resource("Audio/zombie_hurt1")] AudioClip zombieHurt1,
            [Resource("Audio/zombie_hurt2")] AudioClip zombieHurt2,
            [Resource("Audio/zombie_hurt3")] AudioClip zombieHurt3,
            [Resource("Audio/zombie_hurt4")] AudioClip zombieHurt4,
            [Resource("Audio/zombie_idle1")] AudioClip zombieIdle1,
            [Resource("Audio/zombie_idle2")] AudioClip zombieIdle2,
            [Resource("Audio/zombie_idle3")] AudioClip zombieIdle3,
            [Resource("Audio/zombie_idle4")] AudioClip zombieIdle4,
            [Resource("Audio/zombie_idle5")] AudioClip zombieIdle5,
            [Resource("Audio/Zombiehurt")] AudioClip zombieHurt,

            [Resource("Audio/spider_die1")] AudioClip spiderDie1,
            [Resource("Audio/spider_die2")] AudioClip spiderDie2,
            [Resource("Audio/spider_hurt1")] AudioClip spiderHurt1,
            [Resource("Audio/spider_hurt2")] AudioClip spiderHurt2,
            [Resource("Audio/spider_hurt3")] AudioClip spiderHurt3,
            [Resource("Audio/spider_hurt4")] AudioClip spiderHurt4,
            [Resource("Audio/spider_idle1")] AudioClip spiderIdle1,
            [Resource("Audio/spider_idle2")] AudioClip spiderIdle2,
            [Resource("Audio/spider_idle3")] AudioClip spiderIdle3,
            [Resource("Audio/spider_idle4")] AudioClip spiderIdle4,

            [Resource("Audio/rabbit_die1")] AudioClip rabbitDie1,
            [Resource("Audio/rabbit_die2")] AudioClip rabbitDie2,
            [Resource("Audio/rabbit_hurt1")] AudioClip rabbitHurt1,
            [Resource("Audio/rabbit_hurt2")] AudioClip rabbitHurt2,
            [Resource("Audio/rabbit_hurt3")] AudioClip rabbitHurt3,
            [Resource("Audio/rabbit_hurt4")] AudioClip rabbitHurt4,
            [Resource("Audio/rabbit_idle1")] AudioClip rabbitIdle1,
            [Resource("Audio/rabbit_idle2")] AudioClip rabbitIdle2,

            [Resource("Audio/zombie_baby_die1")] AudioClip zombieBabyDie1,
            [Resource("Audio/zombie_baby_die2")] AudioClip zombieBabyDie2,
            [Resource("Audio/zombie_baby_die3")] AudioClip zombieBabyDie3,
            [Resource("Audio/zombie_baby_die4")] AudioClip zombieBabyDie4,
            [Resource("Audio/zombie_baby_die5")] AudioClip zombieBabyDie5,
            [Resource("Audio/zombie_baby_die6")] AudioClip zombieBabyDie6,
            [Resource("Audio/zombie_baby_hurt1")] AudioClip zombieBabyHurt1,
            [Resource("Audio/zombie_baby_hurt2")] AudioClip zombieBabyHurt2,
            [Resource("Audio/zombie_baby_hurt3")] AudioClip zombieBabyHurt3,
            [Resource("Audio/zombie_baby_hurt4")] AudioClip zombieBabyHurt4,
            [Resource("Audio/zombie_baby_hurt5")] AudioClip zombieBabyHurt5,
            [Resource("Audio/zombie_baby_hurt6")] AudioClip zombieBabyHurt6,
            [Resource("Audio/zombie_baby_idle1")] AudioClip zombieBabyIdle1,
            [Resource("Audio/zombie_baby_idle2")] AudioClip zombieBabyIdle2,
            [Resource("Audio/zombie_baby_idle3")] AudioClip zombieBabyIdle3,
            [Resource("Audio/zombie_baby_idle4")] AudioClip zombieBabyIdle4,

            [Resource("Audio/Throwing")] AudioClip @throw,
            [Resource("Audio/BowShot")] AudioClip bowShot,
            [Resource("Audio/PullingBow")] AudioClip pullingBow,
            [Resource("Audio/BreakItem")] AudioClip breakItem,

            [Resource("Audio/rain")] AudioClip rain,
            [Resource("Audio/lightning")] AudioClip lightning,

            [Resource("Audio/Witch/Ambient/WitchAmbient1")] AudioClip witchAmbient1,
            [Resource("Audio/Witch/Ambient/WitchAmbient2")] AudioClip witchAmbient2,
            [Resource("Audio/Witch/Ambient/WitchAmbient3")] AudioClip witchAmbient3,
            [Resource("Audio/Witch/Death/WitchDeath1")] AudioClip witchDeath1,
            [Resource("Audio/Witch/Death/WitchDeath2")] AudioClip witchDeath2,
            [Resource("Audio/Witch/Death/WitchDeath3")] AudioClip witchDeath3,
            [Resource("Audio/Witch/Death/WitchDeath4")] AudioClip witchDeath4,
            [Resource("Audio/Witch/Death/WitchDeath5")] AudioClip witchDeath5,
            [Resource("Audio/Witch/Death/WitchDeath6")] AudioClip witchDeath6,
            [Resource("Audio/Witch/Death/WitchDeath7")] AudioClip witchDeath7,
            [Resource("Audio/Witch/Death/WitchDeath8")] AudioClip witchDeath8,
            [Resource("Audio/Witch/Drink/WitchDrink1")] AudioClip witchDrink1,
            [Resource("Audio/Witch/Drink/WitchDrink2")] AudioClip witchDrink2,
            [Resource("Audio/Witch/Drink/WitchDrink3")] AudioClip witchDrink3,
            [Resource("Audio/Witch/Drink/WitchDrink4")] AudioClip witchDrink4,
            [Resource("Audio/Witch/Drink/WitchDrink5")] AudioClip witchDrink5,
            [Resource("Audio/Witch/Drink/WitchDrink6")] AudioClip witchDrink6,
            [Resource("Audio/Witch/Hurt/WitchHurt1")] AudioClip witchHurt1,
            [Resource("Audio/Witch/Hurt/WitchHurt2")] AudioClip witchHurt2,
            [Resource("Audio/Witch/Hurt/WitchHurt3")] AudioClip witchHurt3,
            [Resource("Audio/Witch/Hurt/WitchHurt4")] AudioClip witchHurt4,
            [Resource("Audio/Witch/Hurt/WitchHurt5")] AudioClip witchHurt5,
            [Resource("Audio/Witch/Hurt/WitchHurt6")] AudioClip witchHurt6,
            [Resource("Audio/Witch/Hurt/WitchHurt7")] AudioClip witchHurt7,
            [Resource("Audio/Witch/Throw/WitchThrow1")] AudioClip witchThrow1,
            [Resource("Audio/Witch/Throw/WitchThrow2")] AudioClip witchThrow2,
            [Resource("Audio/Witch/Throw/WitchThrow3")] AudioClip witchThrow3,
            [Resource("Audio/Witch/Throw/WitchThrow4")] AudioClip witchThrow4,
            [Resource("Audio/Witch/Throw/WitchThrow5")] AudioClip witchThrow5,
            [Resource("Audio/Witch/Throw/WitchThrow6")] AudioClip witchThrow6,

            [Resource("Audio/SplashPotion/SplashPotion1")] AudioClip splashPotion1,
            [Resource("Audio/SplashPotion/SplashPotion2")] AudioClip splashPotion2,
            [Resource("Audio/SplashPotion/SplashPotion3")] AudioClip splashPotion3,
            [Resource("Audio/SplashPotion/SplashPotionInWater1")] AudioClip splashPotionInWater1,
            [Resource("Audio/SplashPotion/SplashPotionInWater2")] AudioClip splashPotionInWater2,
            [Resource("Audio/SplashPotion/SplashPotionInWater3")] AudioClip splashPotionInWater3,
            [Resource("Audio/SplashPotion/SplashPotionInWater4")] AudioClip splashPotionInWater4,
            [Resource("Audio/SplashPotion/SplashPotionInWater5")] AudioClip splashPotionInWater5,
            [Resource("Audio/SplashPotion/SplashPotionInWater6")] AudioClip splashPotionInWater6,
            [Resource("Audio/SplashPotion/SplashPotionInWater7")] AudioClip splashPotionInWater7,

            [Resource("Audio/Ocelot/Die/OcelotDie")] AudioClip ocelotDie,
            [Resource("Audio/Ocelot/Hurt/OcelotHurt1")] AudioClip ocelotHurt1,
            [Resource("Audio/Ocelot/Hurt/OcelotHurt2")] AudioClip ocelotHurt2,
            [Resource("Audio/Ocelot/Hurt/OcelotHurt3")] AudioClip ocelotHurt3,
            [Resource("Audio/Ocelot/Hurt/OcelotHurt4")] AudioClip ocelotHurt4,
            [Resource("Audio/Ocelot/Idle/OcelotIdle1")] AudioClip ocelotIdle1,
            [Resource("Audio/Ocelot/Idle/OcelotIdle2")] AudioClip ocelotIdle2,
            [Resource("Audio/Ocelot/Idle/OcelotIdle3")] AudioClip ocelotIdle3,
            [Resource("Audio/Ocelot/Idle/OcelotIdle4")] AudioClip ocelotIdle4,
            [Resource("Audio/Ocelot/Idle/OcelotIdle5")] AudioClip ocelotIdle5,
            [Resource("Audio/Ocelot/Idle/OcelotIdle6")] AudioClip ocelotIdle6,
            [Resource("Audio/Ocelot/Idle/OcelotIdle7")] AudioClip ocelotIdle7,


            [Resource("Audio/Wolf/Attack/WolfAttack")] AudioClip wolfAttack,
            [Resource("Audio/Wolf/Die/WolfDie1")] AudioClip wolfDie1,
            [Resource("Audio/Wolf/Die/WolfDie2")] AudioClip wolfDie2,
            [Resource("Audio/Wolf/Hurt/WolfHurt1")] AudioClip wolfHurt1,
            [Resource("Audio/Wolf/Hurt/WolfHurt2")] AudioClip wolfHurt2,
            [Resource("Audio/Wolf/Idle/WolfIdle1")] AudioClip wolfIdle1,
            [Resource("Audio/Wolf/Idle/WolfIdle2")] AudioClip wolfIdle2,

            [Resource("Audio/fire_extinguishing")] AudioClip fireExtinguishing,

            // Enderman
            [Resource("Audio/Enderman/Death")] AudioClip endermanDeath,
            [Resource("Audio/Enderman/Hit/h1")] AudioClip endermanHurt1,
            [Resource("Audio/Enderman/Hit/h2")] AudioClip endermanHurt2,
            [Resource("Audio/Enderman/Hit/h3")] AudioClip endermanHurt3,
            [Resource("Audio/Enderman/Hit/h4")] AudioClip endermanHurt4,
            [Resource("Audio/Enderman/Idle/I1")] AudioClip endermanIdle1,
            [Resource("Audio/Enderman/Idle/I2")] AudioClip endermanIdle2,
            [Resource("Audio/Enderman/Idle/I3")] AudioClip endermanIdle3,
            [Resource("Audio/Enderman/Idle/I4")] AudioClip endermanIdle4,
            [Resource("Audio/Enderman/Portal/P1")] AudioClip endermanPortal1,
            [Resource("Audio/Enderman/Portal/P2")] AudioClip endermanPortal2,
            [Resource("Audio/Enderman/Portal/P3")] AudioClip endermanPortal3,
            [Resource("Audio/Enderman/Scream/S1")] AudioClip endermanScream1,
            [Resource("Audio/Enderman/Scream/S2")] AudioClip endermanScream2,
            [Resource("Audio/Enderman/Scream/S3")] AudioClip endermanScream3,
            [Resource("Audio/Enderman/Scream/S4")] AudioClip endermanScream4,
            [Resource("Audio/Enderman/Stare")] AudioClip endermanStare,

            // Ghast
            [Resource("Audio/Ghast/GhastDeath")] AudioClip ghastDeath,
            [Resource("Audio/Ghast/Fireball/GhastFireball1")] AudioClip ghastFireball1,
            [Resource("Audio/Ghast/Fireball/GhastFireball2")] AudioClip ghastFireball2,
            [Resource("Audio/Ghast/Fireball/GhastFireball3")] AudioClip ghastFireball3,
            [Resource("Audio/Ghast/GhastHit")] AudioClip ghastHit,
            [Resource("Audio/Ghast/Idle/GhastIdle1")] AudioClip ghastIdle1,
            [Resource("Audio/Ghast/Idle/GhastIdle2")] AudioClip ghastIdle2,
            [Resource("Audio/Ghast/Moan/GhastMoan1")] AudioClip ghastMoan1,
            [Resource("Audio/Ghast/Moan/GhastMoan2")] AudioClip ghastMoan2,
            [Resource("Audio/Ghast/Moan/GhastMoan3")] AudioClip ghastMoan3,
            [Resource("Audio/Bonus")] AudioClip bonus)
        {
            // Single clips are copied straight into their properties, and these assignments do not
            // depend on one another's order.
            BonusReceive = bonus;
            BowShot = bowShot;
            ButtonClick = buttonClick;
            BreakItem = breakItem;
            DoorOpen = doorOpen;
            DoorClose = doorClose;
            TNTExplosion = tntExplosion;
            JumpBegin = jumpBegin;
            JumpEnd = jumpEnd;
            PickupBlockDrop = pickupBlockDrop;
            Gurgle = gurgle;
            WaterFlow = water;
            LavaFlow = lava;
            PutBlock = putBlock;
            RemoveBlock = removeBlock;
            EnemyDying = enemyDying;
            Notification = notification;
            Blocker = blocker;
            Coins = coins;
            Suffocate = suffocate;
            Throw = @throw;
            PullingBow = pullingBow;
            Rain = rain;
            Lightning = lightning;
            FireExtinguishing = fireExtinguishing;
            // From here on, clips are grouped into arrays. Each array keeps the order its
            // initializer names the arguments, so index 0 is the first name listed.
            StepsWater = new AudioClip[] { stepsWater };
            Glass = new AudioClip[] { glass };
            // Four numbered variants each for wood, stone, gravel and grass. MaterialSounds below
            // points many keys at these same array instances.
            Wood = new AudioClip[] { wood1, wood2, wood3, wood4 };
            Stone = new AudioClip[] { stone1, stone2, stone3, stone4 };
            Gravel = new AudioClip[] { gravel1, gravel2, gravel3, gravel4 };
            Grass = new AudioClip[] { grass1, grass2, grass3, grass4 };
            PhotoShoot = photoShoot;
            Pain = new AudioClip[] { pain1, pain2, pain3, pain4, pain5, pain6, pain7, pain8, pain9 };
            SplashPotion = new AudioClip[] { splashPotion1, splashPotion2, splashPotion3 };
            SplashPotionInWater = new AudioClip[] { splashPotionInWater1, splashPotionInWater2, splashPotionInWater3, splashPotionInWater4, splashPotionInWater5, splashPotionInWater6, splashPotionInWater7 };
            Slash = slash;
            ZombieAttack = new AudioClip[] { zombieAttack, zombieAttack1, zombieAttack2, zombieAttack5 };
            ZombieDie = new AudioClip[] { zombieDie1, zombieDie2, zombieDie3, zombieDie4 };
            ZombieHurt = new AudioClip[] { zombieHurt, zombieHurt1, zombieHurt2, zombieHurt3, zombieHurt4 };
            // The plain Zombie resource comes first, so it is index 0, and the numbered idle clips
            // sit at indexes 1 to 5.
            ZombieIdle = new AudioClip[] { zombie, zombieIdle1, zombieIdle2, zombieIdle3, zombieIdle4, zombieIdle5 };
            ZombieBabyDie = new AudioClip[] { zombieBabyDie1, zombieBabyDie2, zombieBabyDie3, zombieBabyDie4, zombieBabyDie5, zombieBabyDie6 };
            ZombieBabyHurt = new AudioClip[] { zombieBabyHurt1, zombieBabyHurt2, zombieBabyHurt3, zombieBabyHurt4, zombieBabyHurt5, zombieBabyHurt6 };
            ZombieBabyIdle = new AudioClip[] { zombieBabyIdle1, zombieBabyIdle2, zombieBabyIdle3, zombieBabyIdle4 };
            RabbitDie = new AudioClip[] { rabbitDie1, rabbitDie2 };
            RabbitHurt = new AudioClip[] { rabbitHurt1, rabbitHurt2, rabbitHurt3, rabbitHurt4 };
            RabbitIdle = new AudioClip[] { rabbitIdle1, rabbitIdle2 };
            SpiderDie = new AudioClip[] { spiderDie1, spiderDie2 };
            SpiderHurt = new AudioClip[] { spiderHurt1, spiderHurt2, spiderHurt3, spiderHurt4 };
            SpiderIdle = new AudioClip[] { spiderIdle1, spiderIdle2, spiderIdle3, spiderIdle4 };

            WitchAmbient = new AudioClip[] { witchAmbient1, witchAmbient2, witchAmbient3 };
            WitchDeath = new AudioClip[] { witchDeath1, witchDeath2, witchDeath3, witchDeath4, witchDeath5, witchDeath6, witchDeath7, witchDeath8 };
            WitchDrink = new AudioClip[] { witchDrink1, witchDrink2, witchDrink3, witchDrink4, witchDrink5, witchDrink6 };
            WitchHurt = new AudioClip[] { witchHurt1, witchHurt2, witchHurt3, witchHurt4, witchHurt5, witchHurt6, witchHurt7 };
            WitchThrow = new AudioClip[] { witchThrow1, witchThrow2, witchThrow3, witchThrow4, witchThrow5, witchThrow6 };

            OcelotDie = new AudioClip[] { ocelotDie };
            OcelotHurt = new AudioClip[] { ocelotHurt1, ocelotHurt2, ocelotHurt3, ocelotHurt4 };
            OcelotIdle = new AudioClip[] { ocelotIdle1, ocelotIdle2, ocelotIdle3, ocelotIdle4, ocelotIdle5, ocelotIdle6, ocelotIdle7 };

            WolfAttack = new AudioClip[] { wolfAttack };
            WolfDie = new AudioClip[] { wolfDie1, wolfDie2 };
            WolfHurt = new AudioClip[] { wolfHurt1, wolfHurt2 };
            WolfIdle = new AudioClip[] { wolfIdle1, wolfIdle2 };

            EndermanDie = new AudioClip[] { endermanDeath };
            EndermanHurt = new AudioClip[] { endermanHurt1, endermanHurt2, endermanHurt3, endermanHurt4 };
            EndermanIdle = new AudioClip[] { endermanIdle1, endermanIdle2, endermanIdle3, endermanIdle4 };
            EndermanPortal = new AudioClip[] { endermanPortal1, endermanPortal2, endermanPortal3 };
            EndermanScream = new AudioClip[] { endermanScream1, endermanScream2, endermanScream3, endermanScream4 };
            EndermanStare = endermanStare;
            GhastDie = new AudioClip[] { ghastDeath };
            // Idle clips take indexes 0 and 1, and the moans take 2 to 4.
            GhastIdle = new AudioClip[] { ghastIdle1, ghastIdle2, ghastMoan1, ghastMoan2, ghastMoan3 };
            GhastHit = new AudioClip[] { ghastHit };
            GhastFireBall = new AudioClip[] { ghastFireball1, ghastFireball2, ghastFireball3 };

            // Only these four mob types are registered, so GetMobIdle and GetMobScared return null
            // for every other type. Each type may be added only once per dictionary, because a
            // repeated key would make Add throw during construction.
            MobIdle.Add(MobType.Chicken, chickenIdle);
            MobIdle.Add(MobType.Pig, pig);
            MobIdle.Add(MobType.Cow, cow);
            MobIdle.Add(MobType.Sheep, sheep);

            MobScared.Add(MobType.Chicken, chickenScared);
            MobScared.Add(MobType.Pig, pigScared);
            MobScared.Add(MobType.Cow, cowScared);
            MobScared.Add(MobType.Sheep, sheepScared);

            // Built after all arrays are assigned because the initializer reads the Glass, Grass,
            // Wood, Stone, Gravel and StepsWater properties. Placed earlier, those entries would
            // hold null. The collection initializer calls Add for each pair, so a repeated key
            // would throw ArgumentException at construction. A key absent from the table, such as
            // 2, makes the indexer throw KeyNotFoundException, which TryGetValue avoids. Example:
            // keys 18 and 360 both return the same four-clip Grass array instance.
            MaterialSounds = new Dictionary<short, AudioClip[]>()
        {
            {20, Glass},
            {31, Grass},
            {18, Grass},
            {81, Grass},
            {103, Grass},
            {360, Grass},
            {17, Wood},
            {53,Wood},
            {5,Wood},
            {72,Wood},
            {109,Stone},
            {70,Stone},
            {67,Stone},
            {1,Stone},
            {98,Stone},
            {97,Stone},
            {15,Stone},
            {16,Stone},
            {14,Stone},
            {56,Stone},
            {73,Stone},
            {129,Stone},
            {21,Stone},
            {12,Gravel},
            {24,Stone},
            {13,Gravel},
            {8,StepsWater}
        };
        }
    }
}
