/*
 * Defines a tameable wolf: it takes lure and taming items, breeds into a Wolfling, and remembers
 * whether it was angered, saving that flag. Survival mode builds a full task set including
 * sitting, leaping, following the owner, mating and begging. That set also includes target tasks
 * driven by the owner's fights and by nearby prey. Creative mode only swims, idles, wanders and
 * watches. The sit task is kept in AiSit so the IsStaying setter can drive it. IsSurvival is
 * recorded in Initialize for later reuse by Wolfling.
 */
using System.Collections.Generic;
using LibNbt.Tags;
using Planet.Enums;
using Planet.Model.Map;
using Planet.Model.Singleplayer.Entity.Player;
using Planet.Service.Singleplayer.AITask;
using Planet.Service.Singleplayer.Components;
using Planet.Service.Tools;
using protocol;
using UnityEngine;

namespace Planet.Model.Singleplayer.Entity.Mobs
{
    public class Wolf : TameableEntity, IWolf
    {
        private readonly IMobAITaskFactory _mobAiTaskFactory;
        private readonly ISingleplayerEntityFactory _singleplayerEntityFactory;
        private readonly int _maxHealth = 8;
        /// <summary>
        /// Set in Initialize, so it is only meaningful after Initialize has run; Wolfling reads it
        /// when rebuilding its AI.
        /// </summary>
        protected bool IsSurvival;

        public Wolf(IMap map, IToolsService toolsService, IMobAITaskFactory mobAiTaskFactory, ILivingEntityCompositor compositor, ISingleplayerEntityFactory singleplayerEntityFactory) : base(map, toolsService, mobAiTaskFactory, compositor) {
            _mobAiTaskFactory = mobAiTaskFactory;
            _singleplayerEntityFactory = singleplayerEntityFactory;
        }

        /// <summary>
        /// Only assigned in InitSurvivalAI, so it stays null for creative wolves.
        /// </summary>
        private IEntityAISit AiSit { get; set; }
	    private bool IsAngry { get; set; }

        /// <summary>
        /// The setter always stores the value in the base class. It forwards to the sit task only
        /// when survival AI created one; for creative wolves it just updates the flag.
        /// </summary>
        public override bool IsStaying {
            get { return base.IsStaying; }
            set {
                base.IsStaying = value;
                if (AiSit != null) {
                    AiSit.SetSit(value);
                }
            }
        }
        
        /// <summary>
        /// A fresh set is built on each read, so changes by a caller do not carry over to the next
        /// read.
        /// </summary>
        public override HashSet<short> LuringItems {
            get {
                HashSet<short> res = new HashSet<short>();
                res.Add(367);
                res.Add(319);
                res.Add(320);
                res.Add(363);
                res.Add(424);
                res.Add(423);
                res.Add(365);
                res.Add(366);
                res.Add(411);
                res.Add(412);
                return res;
            }
        }
        

        public override float Height {
            get { return 0.85f; }
        }

        public override float Width {
            get { return 0.6f; }
        }

        public override float MaxHealth {
            get { return _maxHealth; }
        }

	    /// <summary>
	    /// Anger is only set, never cleared, here. It happens only when the new target is a player
	    /// and the wolf is untamed; a tamed wolf can target a player without becoming angry.
	    /// </summary>
	    public override ILivingEntity AttackTarget {
		    set {
			    if (value is ISingleplayerPlayer) {
				    if (!Tame.IsTamed) {
					    IsAngry = true;
				    }
			    }
			    base.AttackTarget = value;
		    }
	    }

        protected override int BaseAttack {
            get { return 4; }
        }

        public override bool IsAiEnabled {
            get { return true; }
        }

        public override EntityType EntityType {
            get { return EntityType.Wolf; }
        }

        public override byte TameSkinId {
            get { return 1; }
        }

        public override HashSet<short> TamingItems {
            get {
	            HashSet<short> res = new HashSet<short>();
	            res.Add(352); // bone
                return res;
            }
        }
        
        /// <summary>
        /// Always asks the factory for a Wolfling regardless of the partner passed in. The explicit
        /// cast throws if the factory returns something that is not an ITameableEntity.
        /// </summary>
        public override IAgeableEntity CreateChild(IAgeableEntity ageableEntity) {
            return (ITameableEntity)_singleplayerEntityFactory.CreateEntity(EntityType.Wolfling);
        }

        /// <summary>
        /// Base initialization runs first so PathNavigate exists before AvoidsWater is set on it.
        /// </summary>
        public override void Initialize(long id, Vector3 position, float rotation, pMapEntityType mapEntityType, bool isSurvival) {
            base.Initialize(id, position, rotation, mapEntityType, isSurvival);
            PathNavigate.AvoidsWater = true;
            IsSurvival = isSurvival;
        }

        public override void LoadEntity(NbtCompound entityTag) {
            base.LoadEntity(entityTag);
            // The Angry tag must be present, and only a stored value of exactly 1 restores the
            // angry state.
            IsAngry = entityTag.Get<NbtShort>("Angry").Value == 1;
        }

        public override void WriteEntity(NbtCompound nbtCompound) {
            base.WriteEntity(nbtCompound);
            // Written as a short holding 1 or 0, matching what LoadEntity reads back.
            nbtCompound.Tags.Add(new NbtShort("Angry", (byte)(IsAngry ? 1 : 0)));
        }

        /// <summary>
        /// Returns false for creepers, horses, and tamed wolves whose owner equals this wolf's
        /// owner; any other target returns true. For example, an untamed wolf returns true, and so
        /// does a tamed wolf with a different owner.
        /// </summary>
        public override bool ShouldAttackEntity(ILivingEntity target) {
            if (target.EntityType != EntityType.Creeper) {
                var wolf = target as IWolf;
                if (wolf != null && wolf.Tame.IsTamed && Tame.Owner == wolf.Tame.Owner) {
                    return false;
                }
                return target.EntityType != EntityType.Horse;
            }
            return false;
        }

        protected override void InitCreativeAI() {
            Tasks.AddTask(0, _mobAiTaskFactory.CreateEntityAISwimming().Initialize(this));
            Tasks.AddTask(3, _mobAiTaskFactory.CreateEntityAILookIdle().Initialize(this));
            Tasks.AddTask(4, _mobAiTaskFactory.CreateEntityAIWander().Initialize(this, 10f));
            Tasks.AddTask(5, _mobAiTaskFactory.CreateEntityAIWatchClosest().Initialize(this, typeof(ISingleplayerPlayer), 8f));
        }

        /// <summary>
        /// AiSit is created first and stored, then added at priority 2. This makes the same
        /// instance both a running task and the one the IsStaying setter controls.
        /// </summary>
        protected override void InitSurvivalAI() {
            AiSit = (IEntityAISit)_mobAiTaskFactory.CreateEntityAISit().Initialize(this);
            Tasks.AddTask(1, _mobAiTaskFactory.CreateEntityAISwimming().Initialize(this));
            Tasks.AddTask(2, AiSit);
            Tasks.AddTask(3, _mobAiTaskFactory.CreateEntityAILeapAtTarget().Initialize(this));
            Tasks.AddTask(4, _mobAiTaskFactory.CreateEntityAIAttackOnCollide().Initialize(this));
            Tasks.AddTask(5, _mobAiTaskFactory.CreateEntityAIFollowOwner().Initialize(this, 10, 2));
            Tasks.AddTask(6, _mobAiTaskFactory.CreateEntityAIMate().Initialize(this));
            Tasks.AddTask(7, _mobAiTaskFactory.CreateEntityAIWander().Initialize(this, 10));
            Tasks.AddTask(8, _mobAiTaskFactory.CreateEntityAIBeg().Initialize(this, 8));
            Tasks.AddTask(9, _mobAiTaskFactory.CreateEntityAIWatchClosest().Initialize(this, typeof (ISingleplayerPlayer), 8));
            Tasks.AddTask(9, _mobAiTaskFactory.CreateEntityAILookIdle().Initialize(this));
            TargetTasks.AddTask(1, _mobAiTaskFactory.CreateEntityAIOwnerHurtByTarget().Initialize(this, 16, false));
            TargetTasks.AddTask(2, _mobAiTaskFactory.CreateEntityAIOwnerHurtTarget().Initialize(this, 16, false));
            TargetTasks.AddTask(3, _mobAiTaskFactory.CreateEntityAIHurtByTarget().Initialize(this, true));
            // The predicate limits this non-tamed targeting to sheep, rabbits, lambs and rabbit
            // children, within 10.
            TargetTasks.AddTask(4, _mobAiTaskFactory.CreateEntityAITargetNonTamed().Initialize(NoTamedEntityTypePredicate, this, typeof(IAgeableEntity), 10f, false));
            TargetTasks.AddTask(5, _mobAiTaskFactory.CreateEntityAINearestAttackableTarget().Initialize(this, typeof(ISkeleton), 10f, 0, false));
        }

        private bool NoTamedEntityTypePredicate(ILivingEntity entity) {
            return entity.EntityType == EntityType.Sheep || entity.EntityType == EntityType.Rabbit ||
                   entity.EntityType == EntityType.Lamb || entity.EntityType == EntityType.RabbitChild;
        }
    }
}
