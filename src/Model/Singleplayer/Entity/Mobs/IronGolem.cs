/*
 * Defines a heavy, high-health mob that becomes owned by the singleplayer player as soon as it is
 * initialized. Initialize sets speed and water avoidance, binds the Tame component to the held
 * player, and then registers either the creative or the survival task set. Only the survival set
 * adds target tasks, which pick hostile mobs and whatever hurts the golem. ToggleStaying pins it
 * to a home area while it stays. Its damage, attack and drop overrides ignore fall and drowning
 * damage, leave creepers and the owner alone, and share one drop list across all golems.
 */
using System;
using System.Collections.Generic;
using Planet.Enums;
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Model.Singleplayer.Entity.Player;
using Planet.Service.Singleplayer.AITask;
using Planet.Service.Singleplayer.Components;
using Planet.Service.Tools;
using Planet.Tools.Map;
using protocol;
using UnityEngine;

namespace Planet.Model.Singleplayer.Entity.Mobs
{
	public class IronGolem : TameableEntity, IIronGolem
    {
		/// <summary>
		/// Radius handed to SetHomePositionAndDistance together with the current block position
		/// when the golem starts staying.
		/// </summary>
		private const int HomeRadius = 19;

        private readonly IMobAITaskFactory _mobAiTaskFactory;
        private readonly ISingleplayerPlayerHolder _singleplayerPlayerHolder;

        public IronGolem(IMap map, IToolsService toolsService, IMobAITaskFactory mobAiTaskFactory, ILivingEntityCompositor compositor, ISingleplayerPlayerHolder singleplayerPlayerHolder)
            : base(map, toolsService, mobAiTaskFactory, compositor)
        {
            _mobAiTaskFactory = mobAiTaskFactory;
            _singleplayerPlayerHolder = singleplayerPlayerHolder;
            // MaxHealth is a constant 100, so a new golem starts at 100 health.
            Health = MaxHealth;
        }

		protected override int BaseAttack
		{
			get { return 7; }
		}
		
		/// <summary>
		/// Built once and shared by every golem; Drops returns this same instance, so changing the
		/// list would change drops for all golems.
		/// </summary>
		private static readonly List<Drop> DropCache = new List<Drop>()
		{
			new Drop(new ItemKey(BlockFactory.IronIngotId), 100f, 3, 5),
			new Drop(new ItemKey(BlockFactory.FlowersId), 100f, 0, 2),
		};
		
		protected override List<Drop> Drops
		{
			get { return DropCache; }
		}

        protected override float KnockbackResistance
        {
            get { return 1.0f; }
        }
        
        public override float Height
        {
            get { return 2.7f; }
        }

        public override float Width
        {
            get { return 1.4f; }
        }

        public override float MaxHealth
        {
            get { return 100; }
        }

        public override bool IsAiEnabled { get { return true; } }

        public override EntityType EntityType { get { return EntityType.IronGolem; } }

        public override byte TameSkinId { get { return 0; } }
        
        /// <summary>
        /// A new vector is created on each read; the box reaches 1.5 on both horizontal axes but
        /// only 0.25 vertically.
        /// </summary>
        public override Vector3 AttackRadius { get { return new Vector3(1.5f, 0.25f, 1.5f); } }

        public override void Initialize(long id, Vector3 position, float rotation, pMapEntityType mapEntityType, bool isSurvival)
        {
            base.Initialize(id, position, rotation, mapEntityType, isSurvival);

            MoveSpeed = 0.85f;
            PathNavigate.AvoidsWater = true;

	        // Tame must be bound to this entity before Tame.Tame runs; the owner is whichever
	        // player the holder has at this moment, so no taming item is involved.
	        Tame.Initialize(this);
	        Tame.Tame(_singleplayerPlayerHolder.Player);

            // Only the survival branch adds target tasks; this class gives creative golems none.
            if (isSurvival)
            {
                InitSurvivalAI();
            }
            else
            {
                InitCreativeAI();
            }
        }

        public override void LoadEntity(LibNbt.Tags.NbtCompound entityTag)
        {
            // Tame is set up before base.LoadEntity handles the tag, so the tame component is
            // ready for whatever the base load does with it.
            Tame.Initialize(this);
            base.LoadEntity(entityTag);
        }

        public override bool ShouldAttackEntity(ILivingEntity target)
        {
            // Creepers are the only type refused here; every other target passes without further
            // checks.
            return !(target.EntityType == EntityType.Creeper);
        }
        
        public override void ToggleStaying()
        {
            base.ToggleStaying();
            // IsStaying is read after base.ToggleStaying has changed it. Staying fixes home at the
            // current block position with radius 19, and leaving the stay clears it with null and
            // -1.
            if (IsStaying)
            {
                SetHomePositionAndDistance(Position3I, HomeRadius);
            }
            else
            {
                SetHomePositionAndDistance(null, -1);
            }
        }
        
        public override bool CanAttackEntity(ILivingEntity entity)
        {
            // Neither the owner nor creepers pass this check; every other entity goes to the base
            // check.
            return entity != Tame.Owner && entity.EntityType != EntityType.Creeper && base.CanAttackEntity(entity);
        }

        public override void DamageEntity(float damage, pDamageType type, ISingleplayerEntity source = null)
        {
            // Fall and drowning damage are dropped completely; any other type goes to the base
            // handler together with its source.
            if (type != pDamageType.FALL && type != pDamageType.DROWN)
            {
                base.DamageEntity(damage, type, source);
            }
        }

        protected override void InitCreativeAI()
        {
            Tasks.AddTask(0, _mobAiTaskFactory.CreateEntityAIAttackOnCollide().Initialize(this, true));
            Tasks.AddTask(1, _mobAiTaskFactory.CreateEntityAIFollowOwner().Initialize(this, 10f, 5f));
            Tasks.AddTask(2, _mobAiTaskFactory.CreateEntityAIMoveTowardsTarget().Initialize(this, 0.9f, 32.0f));
            Tasks.AddTask(4, _mobAiTaskFactory.CreateEntityAIMoveTowardsRestriction().Initialize(this, 1.0f));
            Tasks.AddTask(6, _mobAiTaskFactory.CreateEntityAIWander().Initialize(this, 0.6f));
            Tasks.AddTask(7, _mobAiTaskFactory.CreateEntityAIWatchClosest().Initialize(this, typeof(CreativeSingleplayerPlayer), 6f));
            Tasks.AddTask(8, _mobAiTaskFactory.CreateEntityAILookIdle().Initialize(this));
        }

        protected override void InitSurvivalAI()
        {
            Tasks.AddTask(0, _mobAiTaskFactory.CreateEntityAIAttackOnCollide().Initialize(this, true));
            // Survival passes 6 and 3 here, where the creative set passes 10 and 5.
            Tasks.AddTask(1, _mobAiTaskFactory.CreateEntityAIFollowOwner().Initialize(this, 6f, 3f));
            Tasks.AddTask(2, _mobAiTaskFactory.CreateEntityAIMoveTowardsTarget().Initialize(this, 0.9f, 32.0f));
            Tasks.AddTask(4, _mobAiTaskFactory.CreateEntityAIMoveTowardsRestriction().Initialize(this, 1.0f));
            Tasks.AddTask(6, _mobAiTaskFactory.CreateEntityAIWander().Initialize(this, 0.6f));
	        Tasks.AddTask(7, _mobAiTaskFactory.CreateEntityAIWatchClosest().Initialize(this, typeof (SurvivalSingleplayerPlayer), 6f));
            Tasks.AddTask(8, _mobAiTaskFactory.CreateEntityAILookIdle().Initialize(this));
            
            TargetTasks.AddTask(2, _mobAiTaskFactory.CreateEntityAIHurtByTarget().Initialize(this, false));
            // Searches for IAggresiveMob instances within 10. The lambda returns true for null and
            // for creepers, the same type that ShouldAttackEntity and CanAttackEntity refuse.
            TargetTasks.AddTask(3, _mobAiTaskFactory.CreateEntityAINearestAttackableTarget().Initialize(this, typeof (IAggresiveMob), 10.0f, 2, true,
                (IMob entity) => entity == null || entity.EntityType == EntityType.Creeper));
        }
        
        public override IAgeableEntity CreateChild(IAgeableEntity ageableEntity)
        {
            // Every call throws a plain Exception, so callers must not ask a golem for a child.
            throw new Exception();
        }
    }
}
