/*
 * Base for entities that can be tamed: the tame state lives in a SingleplayerTame component taken
 * from the compositor, while the staying flag is kept here. Initialize binds that component to
 * this entity, subscribes so each tame-state change reruns SetupTamedAI, then builds survival or
 * creative AI through the abstract hooks. Saving and loading add the component's data and the flag
 * as the byte tag "IsSitting", and taking damage clears the flag.
 */
using System.Collections.Generic;
using LibNbt.Tags;
using Planet.Model.Inventory;
using Planet.Model.Map;
using Planet.Service.Singleplayer.AITask;
using Planet.Service.Singleplayer.Components;
using protocol;
using UnityEngine;
using Planet.Service.Tools;

namespace Planet.Model.Singleplayer.Entity
{
    public abstract class TameableEntity : AgeableEntity, ITameableEntity {
        private bool _isStaying;

        protected TameableEntity(IMap map, IToolsService toolsService, IMobAITaskFactory mobAiTaskFactory, ILivingEntityCompositor compositor) : base(map, toolsService, mobAiTaskFactory, compositor) {}
        public bool IsLeashed { get; set; }

        public virtual void ToggleStaying() {
            IsStaying = !IsStaying;
        }

        public virtual bool IsStaying
        {
            get { return _isStaying; }
            set
            {
                _isStaying = value;
            }
        }

        /// <summary>
        /// Fetched from the compositor on every access rather than cached.
        /// </summary>
        public ISingleplayerTame Tame { get { return Compositor.GetComponent<SingleplayerTame>(); } }

        public abstract byte TameSkinId { get; }

        /// <summary>
        /// Builds a new set holding only 0 on each call; it is virtual so a subclass can supply its
        /// own ids.
        /// </summary>
        public virtual HashSet<short> TamingItems {
            get
            {
                return new HashSet<short>
                {
                    0
                };
            }
        }

        public override void Initialize(long id, Vector3 position, float rotation, pMapEntityType mapEntityType, bool isSurvival) {
            base.Initialize(id, position, rotation, mapEntityType, isSurvival);
            Tame.Initialize(this);
            Tame.TameStateChanged += TameOnActionTameStateChanged;
            SetupTamedAI();
            InitializeAI(isSurvival);
        }

        public override void LoadEntity(NbtCompound entityTag) {
            base.LoadEntity(entityTag);

            Tame.Initialize(this);
            Tame.LoadFromNbt(entityTag);
            // Written straight to the field, bypassing the IsStaying setter; only a stored 1 means
            // staying.
            _isStaying = entityTag.Get<NbtByte>("IsSitting").Value == 1;
        }

        public override void WriteEntity(NbtCompound nbtCompound) {
            base.WriteEntity(nbtCompound);
            Tame.SaveToNbt(nbtCompound.Tags);
            nbtCompound.Tags.Add(new NbtByte("IsSitting", (byte)(_isStaying ? 1 : 0)));
        }

        /// <summary>
        /// Hands the owner of the other entity's tame component to this entity's own component.
        /// </summary>
        public void SetTame(ITameableEntity entity) {
            Tame.Tame(entity.Tame.Owner);
        }

        public virtual bool ShouldAttackEntity(ILivingEntity target) {
            return true;
        }
        
        private void TameOnActionTameStateChanged() {
            SetupTamedAI();
        }

        protected virtual void InitializeAI(bool isSurvival)
        {
            if ( isSurvival ) {
                InitSurvivalAI( );
            } else {
                InitCreativeAI();
            }
            // Reassigning through the virtual property lets an overriding setter act on the value
            // that LoadEntity placed straight in the field.
            IsStaying = _isStaying;
        }
        protected abstract void InitCreativeAI();
        protected abstract void InitSurvivalAI();
        protected override void OnReceiveDamage(long id, int damage, ISingleplayerEntity source, pDamageType type) {
            if (IsStaying) {
                IsStaying = false;
            }
            base.OnReceiveDamage(id, damage, source, type);
        }

        protected virtual void SetupTamedAI() {
        }
    }
}
