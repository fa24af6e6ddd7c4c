/*
 * Defines a spider that extends PassiveMob yet, in survival mode, leaps at, attacks and targets
 * players and iron golems. Besides the ordinary status effects it keeps a second factory of
 * infinity effects. Those effects join the ordinary ones in status updates, are toggled with
 * Enable and Disable, and are saved to and loaded from an NBT list. If a spider has no infinity
 * processors when initialized, a 1-in-10 roll can give it one randomly chosen effect.
 */
using System.Collections.Generic;
using LibNbt.Tags;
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
    public class Spider : PassiveMob, ISpider
    {
        private readonly IMobAITaskFactory _mobAiTaskFactory;

        public Spider(IMap map, IToolsService toolsService, IMobAITaskFactory mobAiTaskFactory,
            IProcessFactory<InfinityStatusEffect> infinityEffectsFactory,
            ILivingEntityCompositor compositor) : base(map, toolsService, mobAiTaskFactory, compositor)
        {
            _mobAiTaskFactory = mobAiTaskFactory;
            // The infinity factory is injected separately from StatusEffectsFactory, and every
            // infinity-related member reads this property.
            InfinityStatusEffects = infinityEffectsFactory;
            Health = MaxHealth;
            StatusEffectsFactory.SetReversal();
        }

        protected override int BaseAttack
        {
            get { return 2; }
        }

        private static readonly List<Drop> DropCache = new List<Drop>
        {
            new Drop(new ItemKey(287), 100, 0, 2),
            new Drop(new ItemKey(375), 33, 1),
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

        public override float Height
        {
            get { return 0.4f; }
        }

        public override float Width
        {
            get { return 1.2f; }
        }

        public override float MaxHealth
        {
            get { return 16f; }
        }

        public override bool IsAiEnabled
        {
            get { return true; }
        }

        public override byte SkinCount
        {
            get { return 3; }
        }

        public override EntityType EntityType
        {
            get { return EntityType.Spider; }
        }

        /// <summary>
        /// Any horizontal collision counts as being on a ladder, which lets the spider climb the
        /// wall it bumps into.
        /// </summary>
        public override bool IsOnLadder
        {
            get { return IsCollidedHorizontally; }
        }

        public IProcessFactory<InfinityStatusEffect> InfinityStatusEffects { get; protected set; }

        public override void UpdateStatusEffects()
        {
            var statusEffects = new pStatusEffects();
            var effects = StatusEffectsFactory.GetAllProcessors();
            // Both processor sets go into one list, so the same enabled and non-null filtering
            // applies to infinity effects too.
            effects.AddRange(InfinityStatusEffects.GetAllProcessors<IStatusEffect>());
            foreach (var effect in effects)
            {
                if (!effect.Enable)
                    continue;
                var statusEffect = effect.GetStatusEffect();
                if (statusEffect != null) statusEffects.status_effects.Add(statusEffect);
            }

            OnStatusEffectsUpdated(statusEffects);
        }

        public override void Initialize(long id, Vector3 position, float rotation, pMapEntityType mapEntityType,
            bool isSurvival)
        {
            base.Initialize(id, position, rotation, mapEntityType, isSurvival);
            // Processors that already exist, such as ones restored by LoadEntity, are bound to
            // this spider before AI and the random roll.
            foreach (var statusEffect in InfinityStatusEffects.GetAllProcessors())
                statusEffect.Initialize(this);
            MoveSpeed = 0.5f;
            if (isSurvival) InitSurvivalAI();
            else InitCreativeAI();
            // Assuming Next excludes its upper bound, 1 in 10 spiders rolls an effect. From num
            // 0..9: 7..9 gives invisibility (30%), 5..6 regeneration (20%), 3..4 strength (20%),
            // and 0..2 swiftness (30%). Invisibility overall is therefore 3%.
            if (InfinityStatusEffects.GetAllProcessors().Count == 0 && Random.Next(0, 10) == 0)
            {
                var num = Random.Next(0, 10);
                if (num >= 7)
                    InfinityStatusEffects.GetProcessor<InfinityInvisibilityStatusEffect>(
                            pStatusEffectType.INFINITY_INVISIBILITY.ToString())
                        .Initialize(this);
                else if (num >= 5)
                    InfinityStatusEffects.GetProcessor<InfinityRegenerationStatusEffect>(
                            pStatusEffectType.INFINITY_REGENERATION.ToString())
                        .Initialize(this);
                else if (num >= 3)
                    InfinityStatusEffects.GetProcessor<InfinityStrengthStatusEffect>(
                            pStatusEffectType.INFINITY_STRENGTH.ToString())
                        .Initialize(this);
                else
                    InfinityStatusEffects.GetProcessor<InfinitySwiftnessStatusEffect>(
                            pStatusEffectType.INFINITY_SWIFTNESS.ToString())
                        .Initialize(this);
            }
        }

        public override void WriteEntity(NbtCompound nbtCompound)
        {
            base.WriteEntity(nbtCompound);
            var infinityEffects = InfinityStatusEffects.GetAllProcessors<IStatusEffect>();
            // The list is written even when it is empty; each effect appends its own compound to
            // it.
            var nbtList = new NbtList("InfinityStatusEffects", new List<NbtTag>(), NbtTagType.TAG_Compound);
            foreach (var statusEffect in infinityEffects)
                statusEffect.SaveToNBT(nbtList.Tags);
            nbtCompound.Tags.Add(nbtList);
        }

        public override void LoadEntity(NbtCompound entityTag)
        {
            base.LoadEntity(entityTag);
            if (entityTag.Contains<NbtList>("/InfinityStatusEffects"))
            {
                // Each entry's integer "Id" is cast back to pStatusEffectType, and that name
                // selects the processor that restores its state.
                var nbtList2 = entityTag.Get<NbtList>("InfinityStatusEffects");
                for (var i = 0; i < nbtList2.Tags.Count; i++)
                {
                    var nbtCompound = nbtList2.Tags[i] as NbtCompound;
                    var pStatusEffectType = (pStatusEffectType) nbtCompound.Get<NbtInt>("Id").Value;
                    var processor = InfinityStatusEffects.GetProcessor<InfinityStatusEffect>(pStatusEffectType.ToString());
                    processor.LoadFromNBT(nbtCompound);
                }
            }
        }

        protected override void Disable()
        {
            // Disabling runs the base first and then pauses infinity effects; Enable reverses this
            // order, resuming the effects before the base.
            base.Disable();
            var infinityEffects = InfinityStatusEffects.GetAllProcessors();
            foreach (var statusEffect in infinityEffects)
                statusEffect.SetActive(false);
        }

        protected override void Enable()
        {
            var infinityEffects = InfinityStatusEffects.GetAllProcessors();
            foreach (var statusEffect in infinityEffects)
                statusEffect.SetActive(true);
            base.Enable();
        }

        /// <summary>
        /// Creative mode has no attack or targeting, only swimming, looking and wandering.
        /// </summary>
        protected virtual void InitCreativeAI()
        {
            Tasks.AddTask(1, _mobAiTaskFactory.CreateEntityAISwimming().Initialize(this));
            Tasks.AddTask(2, _mobAiTaskFactory.CreateEntityAILookIdle().Initialize(this));
            Tasks.AddTask(3, _mobAiTaskFactory.CreateEntityAIWander().Initialize(this, 1.25f));
        }

        protected virtual void InitSurvivalAI()
        {
            Tasks.AddTask(1, _mobAiTaskFactory.CreateEntityAISwimming().Initialize(this));
            Tasks.AddTask(3, _mobAiTaskFactory.CreateEntityAILeapAtTarget().Initialize(this, 0.4f));
            Tasks.AddTask(4, _mobAiTaskFactory.CreateEntityAIAttackOnCollide().Initialize(this, true));
            Tasks.AddTask(7, _mobAiTaskFactory.CreateEntityAIWander().Initialize(this, 1.25f));
            Tasks.AddTask(9, _mobAiTaskFactory.CreateEntityAILookIdle().Initialize(this));
            TargetTasks.AddTask(1, _mobAiTaskFactory.CreateEntityAIHurtByTarget().Initialize(this, false));
            // Targeting uses the light-level variant of nearest-target selection, set up with an
            // extra argument of 9 and a 16-unit range for both players and iron golems.
            TargetTasks.AddTask(2,
                _mobAiTaskFactory.CreateEntityAINearestAttackableTargetByLightLevel()
                    .Initialize(this, typeof(ISingleplayerPlayer), 16f, 0, true, 9));
            TargetTasks.AddTask(2,
                _mobAiTaskFactory.CreateEntityAINearestAttackableTargetByLightLevel()
                    .Initialize(this, typeof(IIronGolem), 16f, 0, true, 9));
        }
    }
}
