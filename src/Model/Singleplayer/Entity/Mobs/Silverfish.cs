/*
 * Defines a small aggressive silverfish whose key behaviour is its summon task. A summon task is
 * created in the constructor and replaced in Initialize. The replacement is registered under the
 * mode-specific AI and kept in a field, so DamageEntity can push back its summon delay on every
 * hit. Survival mode adds targeting tasks that creative mode lacks. UpdateStatusEffects gathers
 * enabled effect processors into one protocol message for OnStatusEffectsUpdated.
 */
using Planet.Enums;
using Planet.Model.Entity;
using Planet.Model.Map;
using Planet.Model.Singleplayer.Entity.Player;
using Planet.Model.Singleplayer.StatusEffects;
using Planet.Service.Singleplayer.ActionProcessor;
using Planet.Service.Singleplayer.AITask;
using Planet.Service.Singleplayer.Components;
using Planet.Service.Tools;
using protocol;
using UnityEngine;

namespace Planet.Model.Singleplayer.Entity.Mobs
{
    public class Silverfish : AggresiveMob, ISilverfish
    {
        private readonly IMobAITaskFactory _mobAiTaskFactory;
        /// <summary>
        /// Not readonly because Initialize swaps in a new instance. DamageEntity must reach the
        /// same instance that was added to Tasks, and the constructor's instance keeps it non-null
        /// before Initialize runs.
        /// </summary>
        private IEntityAISummonSilverfish _entityAiTaskSummonSilverfish;

        public Silverfish(IMap map, IToolsService toolsService, IMobAITaskFactory mobAiTaskFactory,
            ILivingEntityCompositor compositor) : base(map, toolsService, mobAiTaskFactory, compositor)
        {
            _mobAiTaskFactory = mobAiTaskFactory;
            Health = MaxHealth;
            _entityAiTaskSummonSilverfish = _mobAiTaskFactory.CreateEntityAISummonSilverfish();
        }

        protected override int BaseAttack
        {
            get { return 1; }
        }

        public override float Height
        {
            get { return 0.3f; }
        }

        public override float Width
        {
            get { return 0.4f; }
        }

        public override float MaxHealth
        {
            get { return 8f; }
        }

        public override bool IsAiEnabled
        {
            get { return true; }
        }

        public override EntityType EntityType
        {
            get { return EntityType.Silverfish; }
        }

        public override void Initialize(long id, Vector3 position, float rotation, pMapEntityType mapEntityType,
            bool isSurvival)
        {
            base.Initialize(id, position, rotation, mapEntityType, isSurvival);
            MoveSpeed = 0.5f;
            // Path planning for this mob steers around water.
            PathNavigate.AvoidsWater = true;
            // Recreated here so each initialization registers a fresh task, and the field points
            // to the one just added.
            _entityAiTaskSummonSilverfish = _mobAiTaskFactory.CreateEntityAISummonSilverfish();
            if (isSurvival) InitSurvivalAI();
            else InitCreativeAI();
        }

        public override void UpdateStatusEffects()
        {
            // A new message is built per call; disabled processors and processors returning null
            // are skipped, yet the event still fires with an empty list.
            var statusEffects = new pStatusEffects();
            var effects = StatusEffectsFactory.GetAllProcessors();
            foreach (var effect in effects)
            {
                if (!effect.Enable)
                    continue;
                var statusEffect = effect.GetStatusEffect();
                if (statusEffect != null) statusEffects.status_effects.Add(statusEffect);
            }
            OnStatusEffectsUpdated(statusEffects);
        }

        public override void DamageEntity(float damage, pDamageType type, ISingleplayerEntity source = null)
        {
            // The delay is reset before base damage is applied, so it happens even if the hit
            // kills the entity.
            _entityAiTaskSummonSilverfish.SetSummonDelay();
            base.DamageEntity(damage, type, source);
        }

        /// <summary>
        /// Creative mode gets no target tasks, and the summon task is initialized with false
        /// instead of true.
        /// </summary>
        protected override void InitCreativeAI()
        {
            Tasks.AddTask(1, _mobAiTaskFactory.CreateEntityAISwimming().Initialize(this));
            Tasks.AddTask(3, _entityAiTaskSummonSilverfish.Initialize(this, false));
            Tasks.AddTask(4, _mobAiTaskFactory.CreateEntityAIAttackOnCollide().Initialize(this, true));
            Tasks.AddTask(5, _mobAiTaskFactory.CreateEntityAIHideInStone().Initialize(this, 1.25f));
        }

        protected override void InitSurvivalAI()
        {
            Tasks.AddTask(1, _mobAiTaskFactory.CreateEntityAISwimming().Initialize(this));
            Tasks.AddTask(3, _entityAiTaskSummonSilverfish.Initialize(this, true));
            Tasks.AddTask(4, _mobAiTaskFactory.CreateEntityAIAttackOnCollide().Initialize(this, true));
            Tasks.AddTask(5, _mobAiTaskFactory.CreateEntityAIHideInStone().Initialize(this, 1.25f));
            // In survival the mob retaliates against attackers first; otherwise it seeks the
            // nearest player within 16 units.
            TargetTasks.AddTask(1, _mobAiTaskFactory.CreateEntityAIHurtByTarget().Initialize(this, true));
            TargetTasks.AddTask(2,
                _mobAiTaskFactory.CreateEntityAINearestAttackableTarget()
                    .Initialize(this, typeof(ISingleplayerPlayer), 16f, 0, true));
        }
    }
}
