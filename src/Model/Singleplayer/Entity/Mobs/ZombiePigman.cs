/*
 * Defines a zombie variant with a countdown anger timer, immunity to fire and lava damage, a
 * single skin and a base attack of 5. Its survival AI targets only aggressors instead of the
 * nearest player. It also holds a baby variant that derives from ZombieBaby rather than
 * ZombiePigman.
 */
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
    public class ZombiePigman : Zombie, IZombiePigman
    {
        private readonly IMobAITaskFactory _mobAiTaskFactory;
        /// <summary>
        /// Remaining anger ticks; the pigman counts as angry while this is above zero.
        /// </summary>
        private int _angry;

        public ZombiePigman(IMap map, IToolsService toolsService, IMobAITaskFactory mobAiTaskFactory, ILivingEntityCompositor compositor) : 
            base(map, toolsService, mobAiTaskFactory, compositor) {
            _mobAiTaskFactory = mobAiTaskFactory;
        }

        public override bool IsAfraidOfSunlight {
            get { return false; }
        }

        public bool IsAngry {
            get { return _angry > 0; }
        }

        public override byte SkinCount {
            get { return 1; }
        }

        protected override int BaseAttack {
            get { return 5; }
        }

        public override EntityType EntityType {
            get { return EntityType.ZombiePigman; }
        }

        /// <summary>
        /// Adds rather than resets, so anger stacks: two calls from zero give 800 ticks.
        /// </summary>
        public void BeAngry() {
            _angry += 400;
        }

        public override void LoadEntity(NbtCompound entityTag) {
            base.LoadEntity(entityTag);
            // Reads an int tag, unlike the short-based Angry tag in Wolf and PassiveMob, so the
            // exact remaining count survives a reload.
            _angry = entityTag.Get<NbtInt>("Angry").Value;
        }

        public override void WriteEntity(NbtCompound nbtCompound) {
            base.WriteEntity(nbtCompound);
            nbtCompound.Tags.Add(new NbtInt("Angry", _angry));
        }

        /// <summary>
        /// Lava and fire damage is dropped before reaching the base class, so these types never
        /// reduce health or reach any base-class reaction.
        /// </summary>
        public override void DamageEntity(float damage, pDamageType type, ISingleplayerEntity source = null) {
            if (type == pDamageType.Lava || type == pDamageType.Fire) {
                return;
            }
            base.DamageEntity(damage, type, source);
        }

        protected override void InitSurvivalAI() {
            Tasks.AddTask(0, _mobAiTaskFactory.CreateEntityAISwimming().Initialize(this));
            Tasks.AddTask(1, _mobAiTaskFactory.CreateEntityAIAttackOnCollide().Initialize(this, typeof (SurvivalSingleplayerPlayer), false));
            Tasks.AddTask(3, _mobAiTaskFactory.CreateEntityAIBreakDoor().Initialize(this));
            Tasks.AddTask(6, _mobAiTaskFactory.CreateEntityAIWander().Initialize(this, 10));
            Tasks.AddTask(7, _mobAiTaskFactory.CreateEntityAIWatchClosest().Initialize(this, typeof (SurvivalSingleplayerPlayer), 8));
            Tasks.AddTask(7, _mobAiTaskFactory.CreateEntityAILookIdle().Initialize(this));
            // Both target tasks are aggressor-based, replacing Zombie's hurt-by-target and
            // nearest-player targeting.
            TargetTasks.AddTask(1, _mobAiTaskFactory.CreateEntityAIHurtByAggressor().Initialize(this));
            TargetTasks.AddTask(2, _mobAiTaskFactory.CreateEntityAITargetAggressor().Initialize(this, typeof (ISingleplayerPlayer), 16, 0, true));
        }

        /// <summary>
        /// The counter moves down by one per call and stops at zero. When the pigman is not
        /// Enabled, neither the countdown nor the base AI update runs, so anger is frozen.
        /// </summary>
        protected override void UpdateAiTasks() {
            if (Enabled) {
                if (_angry > 0) {
                    _angry--;
                }
                base.UpdateAiTasks();
            }
        }
    }

    /// <summary>
    /// Derives from ZombieBaby, not ZombiePigman, so it has no anger counter, fire or lava
    /// immunity, or base attack of 5; only its type and skin count differ from ZombieBaby.
    /// </summary>
    public class ZombiePigmanBaby : ZombieBaby, IZombiePigmanBaby
    {
        public ZombiePigmanBaby(IMap map, IToolsService toolsService, IMobAITaskFactory mobAiTaskFactory, ILivingEntityCompositor compositor) : 
            base(map, toolsService, mobAiTaskFactory, compositor) {
        }

        public override EntityType EntityType {
            get { return EntityType.ZombiePigmanBaby; }
        }

        public override byte SkinCount {
            get { return 1; }
        }
    }
}
