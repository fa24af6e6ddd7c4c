/*
 * Defines a slime whose single SlimeSize value drives attack, width, height, maximum health, speed
 * and Maturity. Initialize derives health and attack points from that size before calling the
 * base, then replaces the base move helper with SlimeMoveHelper. The size is persisted as an NBT
 * byte; its setter is protected, so outside this class only LoadEntity or a subclass changes it.
 * Creative mode only faces and hops, while survival adds swimming, attack and targeting.
 */
using System.Collections.Generic;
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
    public class Slime : AggresiveMob, ISlime
    {
        private readonly IMobAITaskFactory _mobAiTaskFactory;

        public Slime(IMap map, IToolsService toolsService, IMobAITaskFactory mobAiTaskFactory,
            ILivingEntityCompositor compositor) : base(map, toolsService, mobAiTaskFactory, compositor)
        {
            _mobAiTaskFactory = mobAiTaskFactory;
        }

        protected override int BaseAttack
        {
            get
            {
                // Size 1 deals 0, size 2 deals 2, and sizes 3 and 4 deal 4. Any other size,
                // including an unset 0, deals 0.
                switch (SlimeSize)
                {
                    case 1:
                        return 0;
                    case 2:
                        return 2;
                    case 3:
                    case 4:
                        return 4;
                    default:
                        return 0;
                }
            }
        }

        /// <summary>
        /// Shared by all slimes and returned directly by Drops, so it must not be modified.
        /// </summary>
        private static readonly List<Drop> DropCache = new List<Drop>
        {
            new Drop(new ItemKey(341), 100, 0, 2),
            new Drop(new ItemKey(348), 5, 3),
            new Drop(new ItemKey(369), 5, 1),
            new Drop(new ItemKey(372), 5, 1)
        };

        private static readonly List<Drop> RareDropsCache = new List<Drop>
        {
            new Drop(new ItemKey(370)),
            new Drop(new ItemKey(378)),
            new Drop(new ItemKey(349)),
            new Drop(new ItemKey(349, 1)),
            new Drop(new ItemKey(349, 2)),
            new Drop(new ItemKey(349, 3))
        };

        protected override List<Drop> Drops
        {
            get { return DropCache; }
        }

        protected override List<Drop> RareDrops
        {
            get { return RareDropsCache; }
        }

        /// <summary>
        /// Falls of up to 5 units are treated as safe for slimes.
        /// </summary>
        protected override float SafeHeightToFall { get { return 5f; } }

        public override float Height
        {
            // Height mirrors Width, so the bounding box is a cube.
            get { return Width; }
        }

        public override float Width
        {
            get
            {
                // Size 1 is 0.5 wide and size 2 is 1. Every other size, including 0 and 4, is 2
                // wide.
                switch (SlimeSize)
                {
                    case 1:
                        return 0.5f;
                    case 2:
                        return 1f;
                    default:
                        return 2f;
                }
            }
        }

        public override float MaxHealth
        {
            get
            {
                // Size 1 has 1 health, size 2 has 4, and sizes 3 and 4 have 16. Any other size
                // falls back to 1, so an unset size 0 gets width 2 but health 1.
                switch (SlimeSize)
                {
                    case 1:
                        return 1f;
                    case 2:
                        return 4f;
                    case 3:
                    case 4:
                        return 16f;
                    default:
                        return 1f;
                }
            }
        }

        public override float Speed
        {
            // Larger slimes are slower. With a modifier result of 1, size 1 gives 9 and size 4
            // gives 6.
            get { return (10 - SlimeSize)*SpeedModifier.Result; }
        }

        public override bool IsAiEnabled
        {
            get { return true; }
        }

        public override int Maturity
        {
            get { return SlimeSize; }
        }

        public override EntityType EntityType
        {
            get { return EntityType.Slime; }
        }

        public virtual int SlimeSize { get; protected set; }

        public override void Initialize(long id, Vector3 position, float rotation, pMapEntityType mapEntityType, bool isSurvival)
        {
            // Both values read SlimeSize as it is right now, so the size must be set before
            // Initialize; a later change leaves Health and AttackPoints stale.
            Health = MaxHealth;
            AttackPoints = new Value(BaseAttack);
            base.Initialize(id, position, rotation, mapEntityType, isSurvival);
            // Assigned after base.Initialize so it overwrites whatever move helper the base
            // created.
            MoveHelper = new SlimeMoveHelper(this);
        }

        public override void WriteEntity(LibNbt.Tags.NbtCompound nbtCompound)
        {
            base.WriteEntity(nbtCompound);
            // Stored as a byte, so only sizes 0..255 survive a save and load.
            nbtCompound.Tags.Add(new LibNbt.Tags.NbtByte("SlimeSize", (byte) SlimeSize));
        }

        public override void LoadEntity(LibNbt.Tags.NbtCompound entityTag)
        {
            base.LoadEntity(entityTag);
            SlimeSize = entityTag.Get<LibNbt.Tags.NbtByte>("SlimeSize").Value;
        }

        public override void Jump()
        {
            // Replaces the vertical motion with 0.42 and keeps the horizontal components, rather
            // than adding to the current motion.
            Motion = new Vector3(Motion.x, 0.42f, Motion.z);
        }

        protected override void InitCreativeAI()
        {
            Tasks.AddTask(2, _mobAiTaskFactory.CreateEntityAIRandomFace().Initialize(this));
            Tasks.AddTask(3, _mobAiTaskFactory.CreateEntityAIHop().Initialize(this));
        }

        protected override void InitSurvivalAI()
        {
            Tasks.AddTask(0, _mobAiTaskFactory.CreateEntityAISwimming().Initialize(this));
            // In survival the slime-specific attack task sits at priority 1, ahead of facing and
            // hopping.
            Tasks.AddTask(1, _mobAiTaskFactory.CreateSlimeAIAttack().Initialize(this));
            Tasks.AddTask(2, _mobAiTaskFactory.CreateEntityAIRandomFace().Initialize(this));
            Tasks.AddTask(3, _mobAiTaskFactory.CreateEntityAIHop().Initialize(this));
            TargetTasks.AddTask(1, _mobAiTaskFactory.CreateEntityAIHurtByTarget().Initialize(this, false));
            TargetTasks.AddTask(2,
                _mobAiTaskFactory.CreateEntityAINearestAttackableTarget()
                    .Initialize(this, typeof(ISingleplayerPlayer), 16f, 0, true));
            TargetTasks.AddTask(2,
                _mobAiTaskFactory.CreateEntityAINearestAttackableTarget()
                    .Initialize(this, typeof(IIronGolem), 16f, 0, true));
        }
    }
}
