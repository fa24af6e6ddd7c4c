/*
 * Defines a hostile witch mob that drops a fixed loot table plus an optional potion, takes reduced
 * damage from thrown potions, and throws splash potions at targets. The potion drop is driven by
 * the settable PotionDrop value. Thrown potions are created through the injected physics service,
 * with the witch's Id passed as the thrower. The task factory builds one of two AI task sets.
 * Survival mode adds a potion-attack task and player targeting; creative mode only swims, wanders,
 * watches and idles.
 */
using System.Collections.Generic;
using Planet.Enums;
using Planet.Model.Map;
using Planet.Model.Singleplayer.Entity.Player;
using Planet.Service.Singleplayer.AITask;
using Planet.Service.Singleplayer.Components;
using Planet.Service.Singleplayer.Physics;
using Planet.Service.Tools;
using protocol;
using UnityEngine;

namespace Planet.Model.Singleplayer.Entity.Mobs
{
    public class Witch : AggresiveMob, IWitch {
        private readonly IEntityPhysicsService _entityPhysicsService;
        private readonly IMobAITaskFactory _mobAiTaskFactory;

        public Witch(IMap map, IToolsService toolsService, IMobAITaskFactory mobAiTaskFactory, IEntityPhysicsService entityPhysicsService, ILivingEntityCompositor compositor) : base(map, toolsService, mobAiTaskFactory, compositor) {
            _mobAiTaskFactory = mobAiTaskFactory;
            _entityPhysicsService = entityPhysicsService;
        }

        /// <summary>
        /// A new list is built on every read, so callers may change it without touching other
        /// witches. The last entry carries PotionDrop as item metadata. Its second argument is 100
        /// when PotionDrop is set and -1 when PotionDrop is -1.
        /// </summary>
        protected override List<Drop> Drops {
            get {
                return new List<Drop> {new Drop(new ItemKey(374), 12.5f, 0, 2),
                                       new Drop(new ItemKey(348), 12.5f, 0, 2),
                                       new Drop(new ItemKey(289), 12.5f, 2),
                                       new Drop(new ItemKey(331), 12.5f, 0, 2),
                                       new Drop(new ItemKey(375), 12.5f, 0, 2),
                                       new Drop(new ItemKey(280), 12.5f, 0, 2),
                                       new Drop(new ItemKey(373, PotionDrop), (PotionDrop != -1 ? 100 : -1), 1) };
            }
        }

        public override float Height {
            get { return 1.99f; }
        }

        public override float Width {
            get { return 0.6f; }
        }

        public override bool IsAfraidOfSunlight {
            get { return false; }
        }

        public override float MaxHealth {
            get { return 20; }
        }

        public override bool IsAiEnabled {
            get { return true; }
        }

        public override byte SkinCount {
            get { return 3; }
        }

        public override EntityType EntityType {
            get { return EntityType.Witch; }
        }

        /// <summary>
        /// Used both as the potion's metadata in Drops and as the switch that turns the potion
        /// entry on or off; -1 means no potion.
        /// </summary>
        public int PotionDrop { get; set; }

        /// <summary>
        /// Only the two thrown-potion damage types are scaled, to 15%: for example, 6 damage
        /// becomes 0.9 before reaching the base class. Every other type passes through unchanged.
        /// </summary>
        public override void DamageEntity(float damage, pDamageType type, ISingleplayerEntity source = null) {
            if (type == pDamageType.ThrownPotion || type == pDamageType.ThrownSplashPotion) {
                damage *= 0.15f;
            }
            base.DamageEntity(damage, type, source);
        }

        public void AttackEntityWithSplashPotion(ISingleplayerEntity livingEntity, int metadata) // extension might be better idea, but no need to generalize here
        {
            // Aim vector runs from half a block above the witch's feet to the top of the target
            // (its position raised by its own height).
            var vector3 = livingEntity.Position + Vector3.up*livingEntity.Height - (Position + Vector3.up*0.5f);

            var force = vector3.normalized * 0.45f;
            // Throw strength grows with feet-to-feet distance: at 7 blocks the force stays 0.45,
            // and at 14 blocks it becomes 0.9.
            force *= (livingEntity.Position - Position).magnitude/7f;
            
            // The spawn point is at 80% of the witch's height (about 1.59) and 0.5 along the aim
            // direction. When aiming level, this puts the potion beyond the witch's 0.3
            // half-width.
            var pos = Position + Vector3.up*Height*0.8f + vector3.normalized*0.5f;

            _entityPhysicsService.CreateSplashPotion(metadata, pos, force, Id);
        }

        /// <summary>
        /// Creative witches get no attack task and no target tasks, so they never pick or pursue a
        /// target. The status-effects task is also initialized without the extra argument used in
        /// survival.
        /// </summary>
        protected override void InitCreativeAI() {
            Tasks.AddTask(0, _mobAiTaskFactory.CreateEntityAISwimming().Initialize(this));
            Tasks.AddTask(1, _mobAiTaskFactory.CreateWitchAIStatusEffects().Initialize(this));
            Tasks.AddTask(6, _mobAiTaskFactory.CreateEntityAIWander().Initialize(this, 10));
            Tasks.AddTask(7, _mobAiTaskFactory.CreateEntityAIWatchClosest().Initialize(this, typeof (SurvivalSingleplayerPlayer), 8));
            Tasks.AddTask(7, _mobAiTaskFactory.CreateEntityAILookIdle().Initialize(this));
        }

        /// <summary>
        /// Two tasks share priority 7, and the potion attack sits at priority 2. Targets come from
        /// being hurt first, then from the nearest player within 16.
        /// </summary>
        protected override void InitSurvivalAI() {
            Tasks.AddTask(0, _mobAiTaskFactory.CreateEntityAISwimming().Initialize(this));
            Tasks.AddTask(1, _mobAiTaskFactory.CreateWitchAIStatusEffects().Initialize(this, 10));
            Tasks.AddTask(2, _mobAiTaskFactory.CreateWitchAIPotionsAttack().Initialize(this, 60, 10));
            Tasks.AddTask(6, _mobAiTaskFactory.CreateEntityAIWander().Initialize(this, 10));
            Tasks.AddTask(7, _mobAiTaskFactory.CreateEntityAIWatchClosest().Initialize(this, typeof(SurvivalSingleplayerPlayer), 8));
            Tasks.AddTask(7, _mobAiTaskFactory.CreateEntityAILookIdle().Initialize(this));

            TargetTasks.AddTask(1, _mobAiTaskFactory.CreateEntityAIHurtByTarget().Initialize(this, false));
            TargetTasks.AddTask(2, _mobAiTaskFactory.CreateEntityAINearestAttackableTarget().Initialize(this, typeof (ISingleplayerPlayer), 16, 0, true));
        }
    }
}
