/*
 * Chicken mob that ages, breeds, follows lure items and, in survival, periodically lays an egg or
 * hatches chicks. Initialize sets move speed, the AI tasks, whether egg laying is on, and the
 * first random egg timer. OnLivingUpdate then counts that timer down on every living update. When
 * the timer runs out it either drops an egg item or spawns chicks through the entity factory and
 * the physics service, and then restarts the timer. WriteEntity and LoadEntity keep the remaining
 * ticks in the entity's NBT compound.
 */
using System.Collections.Generic;
using LibNbt.Tags;
using Planet.Enums;
using Planet.Model.Map;
using Planet.Model.Map.Item;
using Planet.Model.Singleplayer.Entity.Player;
using Planet.Service.Singleplayer;
using Planet.Service.Singleplayer.AITask;
using Planet.Service.Singleplayer.Components;
using Planet.Service.Singleplayer.Physics;
using Planet.Service.Tools;
using protocol;
using UnityEngine;

namespace Planet.Model.Singleplayer.Entity.Mobs
{
    public class Chicken : AgeableEntity, IChicken
    {
        /// <summary>
        /// Adds spawned chicks to the world and drops egg items into it.
        /// </summary>
        protected readonly IEntityPhysicsService EntityPhysicsService;
        protected readonly IItemStackFactory ItemStackFactory;
        protected readonly IMobAITaskFactory MobAiTaskFactory;

        /// <summary>
        /// Creates the chicks that CreateChild returns.
        /// </summary>
        protected readonly ISingleplayerEntityFactory SingleplayerEntityFactory;

        /// <summary>
        /// Set only by Initialize from isSurvival, and not saved to NBT. While false,
        /// OnLivingUpdate never lays or hatches anything.
        /// </summary>
        private bool _canSpawnEgg;

        public Chicken(IMap map, IToolsService toolsService, IMobAITaskFactory mobAiTaskFactory,
            ISingleplayerEntityFactory singleplayerEntityFactory, IEntityPhysicsService entityPhysicsService,
            IItemStackFactory itemStackFactory, ILivingEntityCompositor compositor) : base(map, toolsService, mobAiTaskFactory, compositor)
        {
            MobAiTaskFactory = mobAiTaskFactory;
            SingleplayerEntityFactory = singleplayerEntityFactory;
            EntityPhysicsService = entityPhysicsService;
            ItemStackFactory = itemStackFactory;
            // Starts at full health. MaxHealth is a constant override, so this is always 4.
            Health = MaxHealth;
        }

        /// <summary>
        /// A new list is built on every read, so IsBurning is checked when the drops are taken. A
        /// burning chicken swaps only the second entry's item key.
        /// </summary>
        protected override List<Drop> Drops
            =>
                new List<Drop>
                    {new Drop(new ItemKey(288, 0), 50, 0, 3), IsBurning ? new Drop(new ItemKey(366, 0), 100, 1) : new Drop(new ItemKey(365, 0), 100, 1)};

        protected override float SafeHeightToFall => 256;

        public override HashSet<short> LuringItems => new HashSet<short> { 295, 362, 435, 361 };

        public int TicksToSpawEgg { get; set; }

        public override float Height => 0.7F;
        public override float Width => 0.5F;
        public override float MaxHealth => 4.0F;
        public override bool IsAiEnabled => true;

        public override EntityType EntityType => EntityType.Chicken;

        /// <summary>
        /// Ignores the partner argument and always asks the factory for a Chick. The cast throws if
        /// the created entity is not an IAgeableEntity.
        /// </summary>
        public override IAgeableEntity CreateChild(IAgeableEntity ageableEntity)
        {
            return (IAgeableEntity)SingleplayerEntityFactory.CreateEntity(EntityType.Chick);
        }

        public override void Initialize(long id, Vector3 position, float rotation, pMapEntityType mapEntityType, bool isSurvival)
        {
            base.Initialize(id, position, rotation, mapEntityType, isSurvival);

            MoveSpeed = 0.29F;
            InitializeAI();
            _canSpawnEgg = isSurvival;
            // The first egg comes 6000 ticks plus a random extra after spawn.
            TicksToSpawEgg = 6000 + Random.Next(0, 6000);
        }

        public override void WriteEntity(NbtCompound nbtCompound)
        {
            base.WriteEntity(nbtCompound);
            // Saves the remaining countdown so that a reload continues it instead of re-rolling
            // it.
            nbtCompound.Tags.Add(new NbtInt("TicksToSpawEgg", TicksToSpawEgg));
        }

        public override void LoadEntity(NbtCompound entityTag)
        {
            base.LoadEntity(entityTag);
            // Expects the "TicksToSpawEgg" int tag that WriteEntity adds.
            TicksToSpawEgg = entityTag.Get<NbtInt>("TicksToSpawEgg").Value;
        }

        protected override void OnLivingUpdate()
        {
            base.OnLivingUpdate();
            if (!_canSpawnEgg)
                return;
            // Baby chickens neither lay eggs nor count down; the timer is frozen until the chicken
            // grows up.
            if (IsChild) return;
            // Post-decrement: the branch runs on the update where the value was already 0 or
            // below, and the counter drops by one on each check before that.
            if (TicksToSpawEgg-- <= 0)
            {
                if (Random.Next(0, 8) == 0)
                {
                    // When hatching, usually one chick appears, and four appear when the second
                    // roll returns 0.
                    var chickenSpawn = Random.Next(0, 32) == 0 ? 4 : 1;

                    for (var i = 0; i < chickenSpawn; i++)
                    {
                        var child = CreateChild(this);

                        // The chicks are placed on the corners of a square 0.25 wide around the
                        // parent. i=0 gives (-0.125, -0.125), i=1 (0.125, -0.125), i=2 (-0.125,
                        // 0.125) and i=3 (0.125, 0.125), because i / 2 is integer division.
                        var x = (i % 2 - 0.5F) / 4;
                        var z = (i / 2 - 0.5F) / 4;
                        var position = new Vector3(Position.x + x, Position.y + 0.5F, Position.z + z);

                        // The position and bounds are set before Initialize, and the age is set
                        // after it. Only then is the chick handed to the physics service.
                        child.SetPositionAndBounds(position);
                        child.Initialize(MapEntityIdGenerator.NextId, position, this.Rotation.y, pMapEntityType.Player, true);
                        child.Age.GrowingAge = 24000;
                        EntityPhysicsService.AddEntity(child);
                    }
                }
                else
                {
                    var eggStack = ItemStackFactory.CreateItemStack(344, 1);
                    EntityPhysicsService.CreateDroppableItem(eggStack, Position, Id);
                }
                // Both outcomes restart the countdown with a fresh random delay.
                TicksToSpawEgg = 6000 + Random.Next(0, 6000);
            }
        }

        /// <summary>
        /// Virtual so that a subclass can install a different task set. The first argument of each
        /// AddTask is the task's priority number. The numbers 4 and 5 are left unused here.
        /// </summary>
        protected virtual void InitializeAI()
        {
            Tasks.AddTask(0, MobAiTaskFactory.CreateEntityAISwimming().Initialize(this));
            Tasks.AddTask(1, MobAiTaskFactory.CreateEntityAIPanic().Initialize(this));
            Tasks.AddTask(2, MobAiTaskFactory.CreateEntityAIMate().Initialize(this));
            Tasks.AddTask(3, MobAiTaskFactory.CreateEntityAITempt().Initialize(this, false));
            Tasks.AddTask(6, MobAiTaskFactory.CreateEntityAIWander().Initialize(this, 1.25F));
            Tasks.AddTask(7, MobAiTaskFactory.CreateEntityAIWatchClosest().Initialize(this, typeof(ISingleplayerPlayer), 6));
            Tasks.AddTask(8, MobAiTaskFactory.CreateEntityAILookIdle().Initialize(this));
        }
    }
}
