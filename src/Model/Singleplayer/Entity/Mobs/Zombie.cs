/*
 * Defines a hostile zombie with shared static drop tables, head drops, sunlight fear, and the
 * ability to pass closed wooden doors. Survival AI attacks and targets players and iron golems,
 * breaks doors, and avoids or flees the sun. Creative AI keeps only the sun, idle, wander and
 * watch tasks. ZombieBaby and ZombiePigman derive from it, so they inherit the drops, the
 * constructor setup and the door setting from Initialize.
 */
using System.Collections.Generic;
using Planet.Enums;
using Planet.Model.Map;
using Planet.Model.Singleplayer.Entity.Player;
using Planet.Service.Singleplayer.AITask;
using Planet.Service.Singleplayer.Components;
using Planet.Service.Tools;
using UnityEngine;

namespace Planet.Model.Singleplayer.Entity.Mobs
{
    public class Zombie : AggresiveMob, IZombie
    {
        /// <summary>
        /// Private here, so subclasses that need the factory keep their own reference.
        /// </summary>
        private readonly IMobAITaskFactory _mobAiTaskFactory;
        
        /// <summary>
        /// Static and returned as-is by Drops, so a single list is shared by every zombie and every
        /// subclass; changing it changes loot for all of them.
        /// </summary>
        private static readonly List<Drop> DropCache = new List<Drop>
            {
                new Drop(new ItemKey(367), 100, 0, 2),
                new Drop(new ItemKey(348), 5, 3),
                new Drop(new ItemKey(369), 5, 1),
                new Drop(new ItemKey(372), 5, 1), 
            };

        /// <summary>
        /// Shared among all instances in the same way as DropCache. Several entries reuse one item
        /// key with different metadata.
        /// </summary>
        private static readonly List<Drop> RareDropsCache = new List<Drop>
            {
                new Drop(new ItemKey(265)),
                new Drop(new ItemKey(391)),
                new Drop(new ItemKey(392)),
                new Drop(new ItemKey(370)),
                new Drop(new ItemKey(378)),
                new Drop(new ItemKey(349)),
                new Drop(new ItemKey(349, 1)),
                new Drop(new ItemKey(349, 2)),
                new Drop(new ItemKey(349, 3))
            };

        public Zombie(IMap map, IToolsService toolsService, IMobAITaskFactory mobAiTaskFactory, ILivingEntityCompositor compositor) : base(map, toolsService, mobAiTaskFactory, compositor) {
            _mobAiTaskFactory = mobAiTaskFactory;
            // Called from the constructor, so every zombie and every subclass instance has it
            // applied at creation.
            StatusEffectsFactory.SetReversal();
        }

        protected override List<Drop> Drops {
            get { return DropCache; }
        }

        protected override List<Drop> RareDrops {
            get { return RareDropsCache; }
        }

        public override bool IsAfraidOfSunlight {
            get { return true; }
        }

        public override float MaxHealth {
            get { return 20f; }
        }

        public override bool IsAiEnabled {
            get { return true; }
        }

        public override byte SkinCount {
            get { return 3; }
        }

        public override EntityType EntityType {
            get { return EntityType.Zombie; }
        }

        /// <summary>
        /// Base initialization runs first so MoveSpeed and PathNavigate are set on a fully
        /// initialized entity. Subclasses that call this and then set MoveSpeed override the 0.7.
        /// </summary>
        public override void Initialize(long id, Vector3 position, float rotation, protocol.pMapEntityType mapEntityType, bool isSurvival) {
            base.Initialize(id, position, rotation, mapEntityType, isSurvival);
            MoveSpeed = 0.7f;
            PathNavigate.CanPassClosedWoodenDoors = true;
        }

        /// <summary>
        /// Players and iron golems are both attack-on-collide targets at priority 1. They are also
        /// both nearest-attackable targets within 16 at priority 2.
        /// </summary>
        protected override void InitSurvivalAI() {
            Tasks.AddTask(0, _mobAiTaskFactory.CreateEntityAISwimming().Initialize(this));
            Tasks.AddTask(1, _mobAiTaskFactory.CreateEntityAIAttackOnCollide().Initialize(this, typeof (SurvivalSingleplayerPlayer), false));
            Tasks.AddTask(1, _mobAiTaskFactory.CreateEntityAIAttackOnCollide().Initialize(this, typeof(IronGolem), false));
            Tasks.AddTask(1, _mobAiTaskFactory.CreateEntityAIRestrictSun().Initialize(this));
            Tasks.AddTask(2, _mobAiTaskFactory.CreateEntityAIFleeSun().Initialize(this));
            Tasks.AddTask(3, _mobAiTaskFactory.CreateEntityAIBreakDoor().Initialize(this));
            Tasks.AddTask(6, _mobAiTaskFactory.CreateEntityAIWander().Initialize(this, 10));
            Tasks.AddTask(7, _mobAiTaskFactory.CreateEntityAIWatchClosest().Initialize(this, typeof (SurvivalSingleplayerPlayer), 8));
            Tasks.AddTask(7, _mobAiTaskFactory.CreateEntityAILookIdle().Initialize(this));
            TargetTasks.AddTask(1, _mobAiTaskFactory.CreateEntityAIHurtByTarget().Initialize(this, false));
            TargetTasks.AddTask(2, _mobAiTaskFactory.CreateEntityAINearestAttackableTarget().Initialize(this, typeof (ISingleplayerPlayer), 16, 0, true));
            TargetTasks.AddTask(2, _mobAiTaskFactory.CreateEntityAINearestAttackableTarget().Initialize(this, typeof(IIronGolem), 16, 0, true));
        }

        protected override int HeadMetadata {
            get { return 2; }
        }

        protected override bool CanDropHead {
            get { return true; }
        }

        /// <summary>
        /// Creative zombies get no attack or target tasks but still keep the sun-avoidance tasks.
        /// </summary>
        protected override void InitCreativeAI() {
            Tasks.AddTask(0, _mobAiTaskFactory.CreateEntityAISwimming().Initialize(this));
            Tasks.AddTask(1, _mobAiTaskFactory.CreateEntityAIRestrictSun().Initialize(this));
            Tasks.AddTask(2, _mobAiTaskFactory.CreateEntityAIFleeSun().Initialize(this));
            Tasks.AddTask(3, _mobAiTaskFactory.CreateEntityAILookIdle().Initialize(this));
            Tasks.AddTask(4, _mobAiTaskFactory.CreateEntityAIWander().Initialize(this, 10));
            Tasks.AddTask(5, _mobAiTaskFactory.CreateEntityAIWatchClosest().Initialize(this, typeof (SurvivalSingleplayerPlayer), 8));
        }
    }
}
