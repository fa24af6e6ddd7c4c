/*
 * Defines the adult pig: an ageable mob with fixed size and health, AI that does not depend on
 * game mode, and a porkchop drop that is cooked when IsBurning is true at the time the drops are
 * read. Initialize sets move speed and then calls the virtual InitializeAI, which lets Piglet
 * substitute its child task set. Piglet's GrowingUp later calls back into this class's
 * InitializeAI for the adult set.
 */
using System.Collections.Generic;
using Planet.Enums;
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Model.Singleplayer.Entity.Player;
using Planet.Service.Singleplayer.AITask;
using Planet.Service.Singleplayer.Components;
using Planet.Service.Tools;
using UnityEngine;

namespace Planet.Model.Singleplayer.Entity.Mobs
{
    public class Pig : AgeableEntity, IPig
    {
        /// <summary>
        /// Protected so Piglet can build its own tasks with the same factory.
        /// </summary>
        protected readonly IMobAITaskFactory MobAiTaskFactory;
        protected readonly ISingleplayerEntityFactory SingleplayerEntityFactory;

        public Pig(IMap map, IToolsService toolsService, IMobAITaskFactory mobAiTaskFactory, ISingleplayerEntityFactory singleplayerEntityFactory, ILivingEntityCompositor compositor)
            : base(map, toolsService, mobAiTaskFactory, compositor)
        {
            MobAiTaskFactory = mobAiTaskFactory;
            SingleplayerEntityFactory = singleplayerEntityFactory;
            // MaxHealth is a constant 7, so a new pig starts at 7 health.
            Health = MaxHealth;
        }

        protected override List<Drop> Drops
	    {
		    // Rebuilt on every read because the item depends on IsBurning at that moment.
		    get { return new List<Drop>{ new Drop(IsBurning ? new ItemKey(BlockFactory.CookedPorkchopId) : new ItemKey(BlockFactory.RawPorkchopId), 100f, 1)}; }
	    }

	    public override HashSet<short> LuringItems
        {
            get
            {
                // A new set is returned each time, so callers cannot change what later reads see.
                HashSet<short> luringItems = new HashSet<short>();
                luringItems.Add(392);
                luringItems.Add(391);
                luringItems.Add(434);
                return luringItems;
            }
        }

        public override float Height
        {
            get { return 0.56f; }
        }

        public override float Width
        {
            get { return 0.6f; }
        }

        public override float MaxHealth
        {
            get
            {
                return 7;
            }
        }

        public override bool IsAiEnabled { get { return true; } }

        public override byte SkinCount { get { return 3; } }

        public override EntityType EntityType { get { return EntityType.Pig; } }

        public override IAgeableEntity CreateChild(IAgeableEntity ageableEntity)
        {
            // Always produces a Piglet, whatever partner is passed in.
            return (IAgeableEntity)SingleplayerEntityFactory.CreateEntity(EntityType.Piglet);
        }

        public override void Initialize(long id, Vector3 position, float rotation, protocol.pMapEntityType mapEntityType, bool isSurvival)
        {
            base.Initialize(id, position, rotation, mapEntityType, isSurvival);
            MoveSpeed = 0.25f;
            // Runs after base.Initialize and the speed change; because the method is virtual, a
            // Piglet runs its own child set here.
            InitializeAI();
        }

        protected virtual void InitializeAI()
        {
            Tasks.AddTask(0, MobAiTaskFactory.CreateEntityAISwimming().Initialize(this));
            Tasks.AddTask(1, MobAiTaskFactory.CreateEntityAIPanic().Initialize(this));
            Tasks.AddTask(2, MobAiTaskFactory.CreateEntityAIMate().Initialize(this));
            Tasks.AddTask(3, MobAiTaskFactory.CreateEntityAITempt().Initialize(this, false));
            Tasks.AddTask(6, MobAiTaskFactory.CreateEntityAIWander().Initialize(this, 1.25f));
            Tasks.AddTask(7, MobAiTaskFactory.CreateEntityAIWatchClosest().Initialize(this, typeof(ISingleplayerPlayer), 6f));
            Tasks.AddTask(8, MobAiTaskFactory.CreateEntityAILookIdle().Initialize(this));
        }
    }
}
