/*
 * Defines a smaller, faster zombie that ignores sunlight and can spawn at any light level up to
 * 15. It inherits drops, head drops and door passing from Zombie. Its survival AI attacks and
 * targets only players, dropping the iron-golem and sun tasks of the adult zombie.
 */
using Planet.Enums;
using Planet.Model.Map;
using Planet.Model.Singleplayer.Entity.Player;
using Planet.Service.Singleplayer.AITask;
using Planet.Service.Singleplayer.Components;
using Planet.Service.Tools;
using UnityEngine;

namespace Planet.Model.Singleplayer.Entity.Mobs
{
    public class ZombieBaby : Zombie, IZombieBaby
    {
        /// <summary>
        /// Zombie's factory field is private, so this class stores its own copy for its AI setup
        /// methods.
        /// </summary>
        private readonly IMobAITaskFactory _mobAiTaskFactory;

        public ZombieBaby(IMap map, IToolsService toolsService, IMobAITaskFactory mobAiTaskFactory, ILivingEntityCompositor compositor) : base(map, toolsService, mobAiTaskFactory, compositor) {
            _mobAiTaskFactory = mobAiTaskFactory;
        }

        public override EntityType EntityType {
            get { return EntityType.ZombieBaby; }
        }

        public override float Height {
            get { return 0.975f; }
        }

        public override float Width {
            get { return 0.3f; }
        }

        public override bool IsAfraidOfSunlight {
            get { return false; }
        }

        public override int Maturity {
            get { return 1; }
        }

        public override int GetMaxRequiredSpawnLight() {
            return 15;
        }

        /// <summary>
        /// Calls Zombie.Initialize first, which sets speed 0.7 and door passing. The 1.15 set
        /// afterwards is the value that stays.
        /// </summary>
        public override void Initialize(long id, Vector3 position, float rotation, protocol.pMapEntityType mapEntityType, bool isSurvival) {
            base.Initialize(id, position, rotation, mapEntityType, isSurvival);
            MoveSpeed = 1.15f;
        }

        /// <summary>
        /// Compared with Zombie, this set has no iron-golem attack or targeting and no RestrictSun
        /// or FleeSun tasks, matching IsAfraidOfSunlight being false.
        /// </summary>
        protected override void InitSurvivalAI() {
            Tasks.AddTask(0, _mobAiTaskFactory.CreateEntityAISwimming().Initialize(this));
            Tasks.AddTask(1, _mobAiTaskFactory.CreateEntityAIAttackOnCollide().Initialize(this, typeof (SurvivalSingleplayerPlayer), false));
            Tasks.AddTask(3, _mobAiTaskFactory.CreateEntityAIBreakDoor().Initialize(this));
            Tasks.AddTask(6, _mobAiTaskFactory.CreateEntityAIWander().Initialize(this, 10));
            Tasks.AddTask(7, _mobAiTaskFactory.CreateEntityAIWatchClosest().Initialize(this, typeof (SurvivalSingleplayerPlayer), 8));
            Tasks.AddTask(7, _mobAiTaskFactory.CreateEntityAILookIdle().Initialize(this));
            TargetTasks.AddTask(1, _mobAiTaskFactory.CreateEntityAIHurtByTarget().Initialize(this, false));
            TargetTasks.AddTask(2, _mobAiTaskFactory.CreateEntityAINearestAttackableTarget().Initialize(this, typeof (ISingleplayerPlayer), 16, 0, true));
        }

        /// <summary>
        /// Creative babies also drop the sun tasks kept by adult zombies, leaving swimming, idle,
        /// wander and watch.
        /// </summary>
        protected override void InitCreativeAI() {
            Tasks.AddTask(0, _mobAiTaskFactory.CreateEntityAISwimming().Initialize(this));
            Tasks.AddTask(1, _mobAiTaskFactory.CreateEntityAILookIdle().Initialize(this));
            Tasks.AddTask(2, _mobAiTaskFactory.CreateEntityAIWander().Initialize(this, 10));
            Tasks.AddTask(3, _mobAiTaskFactory.CreateEntityAIWatchClosest().Initialize(this, typeof (SurvivalSingleplayerPlayer), 8));
        }
    }
}
