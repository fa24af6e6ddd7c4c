/*
 * Defines the adult rabbit, an ageable mob whose task set includes wolf avoidance and farm
 * raiding. Initialize sets move speed and calls the virtual InitializeAI, which RabbitChild
 * overrides. OnDoJump triggers a jump on every other call while the rabbit is grounded and has a
 * path, and Jump gives each hop a fixed upward speed. Drops and RareDrops are rebuilt on each
 * read, so the meat item follows IsBurning.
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
    public class Rabbit : AgeableEntity, IRabbit
    {
        protected readonly IMobAITaskFactory MobAiTaskFactory;
        protected readonly ISingleplayerEntityFactory SingleplayerEntityFactory;
        /// <summary>
        /// Counts down in OnDoJump; starting at 0 means the first qualifying call jumps.
        /// </summary>
        private int _jumpDelay;

        public Rabbit(IMap map, IToolsService toolsService, IMobAITaskFactory mobAiTaskFactory, ISingleplayerEntityFactory singleplayerEntityFactory, ILivingEntityCompositor compositor)
            : base(map, toolsService, mobAiTaskFactory, compositor)
        {
            MobAiTaskFactory = mobAiTaskFactory;
            SingleplayerEntityFactory = singleplayerEntityFactory;
        }

        protected override List<Drop> Drops
        {
            // The hide entry is given 50f where the meat entry gets 100f. The meat is cooked when
            // IsBurning is true at the moment of reading.
            get { return new List<Drop> { new Drop(new ItemKey(BlockFactory.RabbitHide), 50f, 1), IsBurning ? new Drop(new ItemKey(BlockFactory.CookedRabbit), 100f, 1) : new Drop(new ItemKey(BlockFactory.RawRabbit), 100f, 1) }; }
        }
        
        protected override List<Drop> RareDrops
        {
            get { return new List<Drop> { new Drop(new ItemKey(BlockFactory.RabbitFoot)) }; }
        }

        protected override float SafeHeightToFall
        {
            get { return 4f; }
        }

        public override HashSet<short> LuringItems
        {
            get
            {
                HashSet<short> luringItems = new HashSet<short>();
                luringItems.Add(391);
                luringItems.Add(37);
                luringItems.Add(396);
                return luringItems;
            }
        }

        public override float Height
        {
            get { return 0.7f; }
        }

        public override float Width
        {
            get { return 0.7f; }
        }

        public override float MaxHealth
        {
            get
            {
                return 3;
            }
        }

        public override bool IsAiEnabled { get { return true; } }

        public override byte SkinCount { get { return 3; } }

        public override EntityType EntityType { get { return EntityType.Rabbit; } }

        public override IAgeableEntity CreateChild(IAgeableEntity ageableEntity)
        {
            return (IAgeableEntity)SingleplayerEntityFactory.CreateEntity(EntityType.RabbitChild);
        }

        public override void Initialize(long id, Vector3 position, float rotation, protocol.pMapEntityType mapEntityType, bool isSurvival)
        {
            base.Initialize(id, position, rotation, mapEntityType, isSurvival);
            MoveSpeed = 0.25f;
            InitializeAI();
        }

        public override void Jump()
        {
            // Only the vertical component is replaced, with 0.22; horizontal motion is kept.
            Motion = new Vector3(Motion.x, 0.22f, Motion.z);
        }

        protected virtual void InitializeAI()
        {
            Tasks.AddTask(0, MobAiTaskFactory.CreateEntityAISwimming().Initialize(this));
            Tasks.AddTask(1, MobAiTaskFactory.CreateEntityAIPanic().Initialize(this));
            Tasks.AddTask(2, MobAiTaskFactory.CreateEntityAIMate().Initialize(this));
            Tasks.AddTask(3, MobAiTaskFactory.CreateEntityAITempt().Initialize(this, false));
            // Avoids IWolf within 6.
            Tasks.AddTask(4, MobAiTaskFactory.CreateEntityAIAvoidEntity().Initialize(this, typeof(IWolf), 6f));
            Tasks.AddTask(5, ((IEntityAIMoveToBlock)MobAiTaskFactory.CreateEntityAIRaidFarm()).Initialize(this, 6));
            Tasks.AddTask(6, MobAiTaskFactory.CreateEntityAIWander().Initialize(this, 1.25f));
            Tasks.AddTask(7, MobAiTaskFactory.CreateEntityAIWatchClosest().Initialize(this, typeof(ISingleplayerPlayer), 6f));
        }

        protected override void OnDoJump()
        {
            // While airborne or without a path there is no jump, and the countdown does not move.
            if (IsGrounded && !PathNavigate.NoPath())
            {
                // The post-decrement compares the old value. From 0 the rabbit jumps and resets to
                // 1. The next call sees 1, skips the jump and leaves 0. The call after that jumps
                // again, so hops come on every other qualifying call.
                if (_jumpDelay-- <= 0)
                {
                    _jumpDelay = 1;
                    JumpHelper.SetJumping();
                }
            }
        }
    }
}
