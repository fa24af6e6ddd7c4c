/*
 * Defines a tameable mob whose AI depends on game mode and on whether it has been tamed. Survival
 * mode builds a sit task and keeps it in AiSit so the IsStaying setter can drive it. That mode
 * also adds tempting, owner following, leaping, melee, mating, and a target task limited to
 * chickens and chicks. Creative mode gets only swimming, idle looking, wandering and watching
 * players. SetupTamedAI adds a player-avoidance task while untamed and removes it once tamed.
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
    public class Ocelot : TameableEntity, IOcelot
    {
        private readonly IMobAITaskFactory _mobAiTaskFactory;
        private readonly ISingleplayerEntityFactory _singleplayerEntityFactory;
        /// <summary>
        /// Set from Initialize's argument only after base.Initialize returns, so it is still false
        /// while the base initializer runs. OcelotKitten reads it to rebuild AI in the same mode.
        /// </summary>
        protected bool IsSurvival;
        /// <summary>
        /// Created lazily on the first SetupTamedAI call and reused afterwards, so remove and add
        /// always work on the same task instance.
        /// </summary>
        private IEntityAIAvoidEntity _avoidEntity;
        private byte _tameSkinId;

        public Ocelot(IMap map, IToolsService toolsService, IMobAITaskFactory mobAiTaskFactory, ILivingEntityCompositor compositor, 
            ISingleplayerEntityFactory singleplayerEntityFactory) : base(map, toolsService, mobAiTaskFactory, compositor)
        {
            _mobAiTaskFactory = mobAiTaskFactory;
            _singleplayerEntityFactory = singleplayerEntityFactory;
            // Random.Range with int bounds excludes the upper bound, so each ocelot gets skin 1, 2
            // or 3. The field is assigned nowhere else.
            _tameSkinId = (byte)UnityEngine.Random.Range(1, 4);
        }

        public override HashSet<short> LuringItems
        {
            get
            {
                // A new set is built on every read, so a caller's changes never reach later reads.
                // TamingItems returns these same contents.
                HashSet<short> luringItems = new HashSet<short>();
                luringItems.Add(349);
                luringItems.Add(350);
                return luringItems;
            }
        }

        public override float Height
        {
            get { return 0.7f; }
        }

        public override float Width
        {
            get { return 0.6f; }
        }

        public override float MaxHealth
        {
            get
            {
                return 5;
            }
        }

        public override bool IsAiEnabled { get { return true; } }

        public IEntityAISit AiSit { get; private set; }

        public override EntityType EntityType { get { return EntityType.Ocelot; } }

        public override bool IsStaying
        {
            get { return base.IsStaying; }
            set
            {
                base.IsStaying = value;
                // AiSit exists only after InitSurvivalAI has run, so in creative mode, or before
                // AI setup, only the base flag changes.
                if (AiSit != null)
                {
                    AiSit.SetSit(value);
                }
            }
        }

        public override byte TameSkinId
        {
            get { return _tameSkinId; }
        }

        public override HashSet<short> TamingItems
        {
            get { return LuringItems; }
        }

        public override IAgeableEntity CreateChild(IAgeableEntity ageableEntity)
        {
            // Breeding always yields an OcelotKitten from the entity factory; the partner argument
            // is not used.
            return (ITameableEntity) _singleplayerEntityFactory.CreateEntity(EntityType.OcelotKitten);
        }

        /// <summary>
        /// The base Fall is not called, so falling triggers nothing through this override.
        /// </summary>
        public override void Fall(float fallDistance)
        {
        }

        public override bool CanSeeTarget(ILivingEntity targetEntity)
        {
            // Players are reported visible without running the base check.
            if (targetEntity is ISingleplayerPlayer)
            {
                return true;
            }
            return base.CanSeeTarget(targetEntity);
        }

        public override void Initialize(long id, Vector3 position, float rotation, protocol.pMapEntityType mapEntityType, bool isSurvival)
        {
            base.Initialize(id, position, rotation, mapEntityType, isSurvival);
            PathNavigate.AvoidsWater = true;

            IsSurvival = isSurvival;
        }

        protected override void InitCreativeAI()
        {
            Tasks.AddTask(0, _mobAiTaskFactory.CreateEntityAISwimming().Initialize(this));
            Tasks.AddTask(3, _mobAiTaskFactory.CreateEntityAILookIdle().Initialize(this));
            Tasks.AddTask(4, _mobAiTaskFactory.CreateEntityAIWander().Initialize(this, 10.0f));
            Tasks.AddTask(5, _mobAiTaskFactory.CreateEntityAIWatchClosest().Initialize(this, typeof (ISingleplayerPlayer), 8f));
        }

        protected override void InitSurvivalAI()
        {
            // The sit task is stored in AiSit before it is added to Tasks, so the IsStaying setter
            // reaches the same instance that runs.
            AiSit = (IEntityAISit) _mobAiTaskFactory.CreateEntityAISit().Initialize(this);

            Tasks.AddTask(1, _mobAiTaskFactory.CreateEntityAISwimming().Initialize(this));
            Tasks.AddTask(2, AiSit);
            Tasks.AddTask(3, _mobAiTaskFactory.CreateEntityAITempt().Initialize(this, true));
            Tasks.AddTask(5, _mobAiTaskFactory.CreateEntityAIFollowOwner().Initialize(this, 10f, 5f));
            Tasks.AddTask(6, ((IEntityAIMoveToBlock) _mobAiTaskFactory.CreateEntityAIOcelotSit()).Initialize(this, 6));
            Tasks.AddTask(7, _mobAiTaskFactory.CreateEntityAILeapAtTarget().Initialize(this, 0.3f));
            Tasks.AddTask(8, ((IEntityAIBase) _mobAiTaskFactory.CreateEntityAIAttackOnCollide()).Initialize(this));
            Tasks.AddTask(9, _mobAiTaskFactory.CreateEntityAIMate().Initialize(this));
            Tasks.AddTask(10, _mobAiTaskFactory.CreateEntityAIWander().Initialize(this, 10.0f));
            Tasks.AddTask(11, _mobAiTaskFactory.CreateEntityAIWatchClosest().Initialize(this, typeof (ISingleplayerPlayer), 8f));

            // Targets IChicken within 10, filtered by NoTamedEntityTypePredicate.
            TargetTasks.AddTask(1, _mobAiTaskFactory.CreateEntityAITargetNonTamed().Initialize(NoTamedEntityTypePredicate, this, typeof (IChicken), 10f, false));
        }

        protected override void SetupTamedAI()
        {
            if (_avoidEntity == null)
            {
                _avoidEntity = _mobAiTaskFactory.CreateEntityAIAvoidEntity().Initialize(this, typeof (ISingleplayerPlayer), 16.0f);
            }

            // Removing first stops repeated calls from adding the task twice. It is re-added at
            // slot 4 only while untamed, so once tamed the next call leaves it out.
            Tasks.RemoveTask((EntityAIBase) _avoidEntity);

            if (!Tame.IsTamed)
            {
                Tasks.AddTask(4, _avoidEntity);
            }
        }

        /// <summary>
        /// Accepts only the Chicken and Chick entity types.
        /// </summary>
        private bool NoTamedEntityTypePredicate(ILivingEntity entity){
            return entity.EntityType == EntityType.Chicken || entity.EntityType == EntityType.Chick;
        }
    }
}
