/*
 * Defines a sheep that can age and breed and is driven by AI. The constructor gives it full health
 * and a weighted random skin. Initialize sets its speed and registers its AI tasks. The sheared
 * flag is the one piece of mutable state the rest of the class reads. It removes the skin-keyed
 * drop, is cleared by EatGrassBonus, and is saved and loaded as an NBT byte. CreateChild asks the
 * entity factory for a lamb and gives it one parent's skin at random.
 */
using System.Collections.Generic;
using LibNbt.Tags;
using Planet.Enums;
using Planet.Model.Entity;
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
    public class Sheep : AgeableEntity, ISheep
    {
        protected readonly IMobAITaskFactory MobAiTaskFactory;
        protected readonly ISingleplayerEntityFactory SingleplayerEntityFactory;

        public Sheep(IMap map, IToolsService toolsService, IMobAITaskFactory mobAiTaskFactory,
            ISingleplayerEntityFactory singleplayerEntityFactory, ILivingEntityCompositor compositor) : base(map,
            toolsService, mobAiTaskFactory, compositor)
        {
            MobAiTaskFactory = mobAiTaskFactory;
            SingleplayerEntityFactory = singleplayerEntityFactory;
            // MaxHealth is a fixed 7, so every new sheep starts with 7 health.
            Health = MaxHealth;
            // Assuming Next excludes its upper bound, randomValue is 0..99. Then 0..80 (81 values)
            // gives skin 0, 81..85 gives skin 7, 86..90 gives skin 8, and 91..93 gives skin 12.
            // The last six values pick uniformly from 0..SkinCount-1, which can also land on those
            // same skins.
            var randomValue = Random.Next(0, 100);
            if (randomValue <= 80) SkinId = 0;
            else if (randomValue <= 85) SkinId = 7;
            else if (randomValue <= 90) SkinId = 8;
            else if (randomValue <= 93) SkinId = 12;
            else SkinId = (byte) Random.Next(0, SkinCount);
        }

        /// <summary>
        /// Built fresh on every read rather than cached like other mobs' drops, because its
        /// contents depend on IsBurning, IsSheared and SkinId at the moment of death.
        /// </summary>
        protected override List<Drop> Drops
        {
            get
            {
                var drops = new List<Drop>
                {
                    IsBurning ? new Drop(new ItemKey(424), 100, 1) : new Drop(new ItemKey(423), 100, 1)
                };
                // The skin id is the second part of the item key, so this drop's variant follows
                // the sheep's skin; a sheared sheep loses it until EatGrassBonus clears the flag.
                if (!IsSheared) drops.Add(new Drop(new ItemKey(35, SkinId), 100, 1));
                return drops;
            }
        }

        /// <summary>
        /// Returns a new one-item set on each read, so a caller that changes it affects no other
        /// caller.
        /// </summary>
        public override HashSet<short> LuringItems
        {
            get
            {
                var list = new HashSet<short>();
                list.Add((short) 296);
                return list;
            }
        }

        public override float Height
        {
            get { return 1.3f; }
        }

        public override float Width
        {
            get { return 0.9f; }
        }

        public override float ExpandWidthBoundingBox
        {
            get { return 0.5f; }
        }

        public override float MaxHealth
        {
            get { return 7f; }
        }

        public override bool IsAiEnabled
        {
            get { return true; }
        }

        public override byte SkinCount
        {
            get { return 16; }
        }

        public bool IsSheared { get; set; }

        public override EntityType EntityType
        {
            get { return EntityType.Sheep; }
        }

        /// <summary>
        /// The other parent supplies the alternative skin; Next(0, 2) yields 0 or 1, so each
        /// parent's skin has an even chance. The cast throws if the factory's Lamb entity does not
        /// implement IAgeableEntity.
        /// </summary>
        public override IAgeableEntity CreateChild(IAgeableEntity ageableEntity)
        {
            var child = (IAgeableEntity) SingleplayerEntityFactory.CreateEntity(EntityType.Lamb);
            child.SkinId = Random.Next(0, 2) == 0 ? SkinId : ageableEntity.SkinId;
            return child;
        }

        public override void EatGrassBonus()
        {
            // Eating grass only matters for a sheared sheep; an unsheared one is left unchanged.
            if (IsSheared) IsSheared = false;
        }

        public override void Initialize(long id, Vector3 position, float rotation, pMapEntityType mapEntityType,
            bool isSurvival)
        {
            // Speed is assigned after base initialization so it replaces any value the base sets,
            // and AI is added last once the entity is ready.
            base.Initialize(id, position, rotation, mapEntityType, isSurvival);
            MoveSpeed = 0.29f;
            InitializeAI();
        }

        public override void WriteEntity(NbtCompound nbtCompound)
        {
            base.WriteEntity(nbtCompound);
            nbtCompound.Tags.Add(new NbtByte("Sheared", (byte) (IsSheared ? 1 : 0)));
        }

        public override void LoadEntity(NbtCompound entityTag)
        {
            base.LoadEntity(entityTag);
            // Only a stored value of exactly 1 counts as sheared, matching the 1/0 written by
            // WriteEntity.
            IsSheared = entityTag.Get<NbtByte>("Sheared").Value == 1;
        }

        /// <summary>
        /// Unlike the other mobs, one task list is used whatever the game mode; priority 4 is left
        /// empty. Being virtual, a subclass can replace the whole set.
        /// </summary>
        protected virtual void InitializeAI()
        {
            Tasks.AddTask(0, MobAiTaskFactory.CreateEntityAISwimming().Initialize(this));
            Tasks.AddTask(1, MobAiTaskFactory.CreateEntityAIPanic().Initialize(this));
            Tasks.AddTask(2, MobAiTaskFactory.CreateEntityAIMate().Initialize(this));
            Tasks.AddTask(3, MobAiTaskFactory.CreateEntityAITempt().Initialize(this, false));
            Tasks.AddTask(5, MobAiTaskFactory.CreateEntityAIEatGrass().Initialize(this));
            Tasks.AddTask(6, MobAiTaskFactory.CreateEntityAIWander().Initialize(this, 1.25f));
            Tasks.AddTask(7,
                MobAiTaskFactory.CreateEntityAIWatchClosest().Initialize(this, typeof(ISingleplayerPlayer), 6f));
            Tasks.AddTask(8, MobAiTaskFactory.CreateEntityAILookIdle().Initialize(this));
        }
    }
}
