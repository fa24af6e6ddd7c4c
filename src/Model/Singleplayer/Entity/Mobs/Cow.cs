/*
 * Cow mob that ages, breeds through a Calf child, follows one lure item, and can use one of three
 * skins. Initialize sets its move speed, turns on water avoidance in path navigation, and then
 * installs the passive AI tasks. Its drops are rebuilt on each read, so the burning state at that
 * moment picks the second entry.
 */
using System.Collections.Generic;
using LibNbt.Tags;
using Planet.Enums;
using Planet.Model.Map;
using Planet.Model.Singleplayer.Entity.Player;
using Planet.Service.Singleplayer;
using Planet.Service.Singleplayer.AITask;
using Planet.Service.Singleplayer.Components;
using Planet.Service.Tools;
using protocol;
using UnityEngine;

namespace Planet.Model.Singleplayer.Entity.Mobs
{
    public class Cow : AgeableEntity, ICow
    {
        protected readonly IMobAITaskFactory MobAiTaskFactory;
        protected readonly ISingleplayerEntityFactory SingleplayerEntityFactory;

        public Cow(IMap map, IToolsService toolsService, IMobAITaskFactory mobAiTaskFactory, ISingleplayerEntityFactory singleplayerEntityFactory,
            ILivingEntityCompositor compositor) : base(map, toolsService, mobAiTaskFactory, compositor)
        {
            MobAiTaskFactory = mobAiTaskFactory;
            SingleplayerEntityFactory = singleplayerEntityFactory;
            // MaxHealth is the constant 10, so a new cow starts at 10 health.
            Health = MaxHealth;
        }

        /// <summary>
        /// Like Chicken's drops, IsBurning is read on every access and changes only which item the
        /// second drop uses.
        /// </summary>
        protected override List<Drop> Drops
            =>
                new List<Drop>
                {new Drop(new ItemKey(334, 0), 50, 0, 2), IsBurning ? new Drop(new ItemKey(364, 0), 100, 1) : new Drop(new ItemKey(363, 0), 100, 1)};

        public override HashSet<short> LuringItems => new HashSet<short> { 296 };

        public override float Height => 1.3F;
        public override float Width => 0.9F;
        public override float ExpandWidthBoundingBox => 0.5F;
        public override float MaxHealth => 10;
        public override bool IsAiEnabled => true;
        public override byte SkinCount => 3;
        public override EntityType EntityType => EntityType.Cow;

        /// <summary>
        /// Ignores the partner and always creates a Calf through the factory. The cast throws if
        /// the created entity is not an IAgeableEntity.
        /// </summary>
        public override IAgeableEntity CreateChild(IAgeableEntity ageableEntity)
        {
            return (IAgeableEntity)SingleplayerEntityFactory.CreateEntity(EntityType.Calf);
        }

        public override void Initialize(long id, Vector3 position, float rotation, pMapEntityType mapEntityType, bool isSurvival)
        {
            base.Initialize(id, position, rotation, mapEntityType, isSurvival);

            this.MoveSpeed = 0.25F;
            // PathNavigate is used after base.Initialize, so the navigator is expected to exist
            // once base initialization has run.
            PathNavigate.AvoidsWater = true;
            InitializeAI();
        }


        /// <summary>
        /// Virtual so that subclasses can replace the tasks. Compared with Chicken, wander and the
        /// later tasks sit one priority number lower, at 5, 6 and 7.
        /// </summary>
        protected virtual void InitializeAI()
        {
            Tasks.AddTask(0, MobAiTaskFactory.CreateEntityAISwimming().Initialize(this));
            Tasks.AddTask(1, MobAiTaskFactory.CreateEntityAIPanic().Initialize(this));
            Tasks.AddTask(2, MobAiTaskFactory.CreateEntityAIMate().Initialize(this));
            Tasks.AddTask(3, MobAiTaskFactory.CreateEntityAITempt().Initialize(this, false));
            Tasks.AddTask(5, MobAiTaskFactory.CreateEntityAIWander().Initialize(this, 1.25F));
            Tasks.AddTask(6, MobAiTaskFactory.CreateEntityAIWatchClosest().Initialize(this, typeof(ISingleplayerPlayer), 6));
            Tasks.AddTask(7, MobAiTaskFactory.CreateEntityAILookIdle().Initialize(this));
        }
    }
}
