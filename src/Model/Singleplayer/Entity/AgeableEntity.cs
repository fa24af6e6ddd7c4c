/*
 * Base for mobs that grow up and breed, handing both jobs to the SingleplayerAge and
 * SingleplayerBreeding components fetched from the compositor. The constructor passes this entity
 * to both components. The tick, save, load, enable and disable hooks forward to both after the Mob
 * base runs its own part, and damage resets the breeding in-love state. Subclasses supply
 * CreateChild and may override LuringItems and GrowingUp.
 */
using System.Collections.Generic;
using LibNbt.Tags;
using Planet.Controller.Network;
using Planet.Enums;
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Model.Singleplayer.Entity.Age;
using Planet.Model.Singleplayer.Entity.Breeding;
using Planet.Service.Singleplayer.AITask;
using Planet.Service.Singleplayer.Components;
using Planet.Service.Tools;
using Planet.Tools.Extensions;
using Planet.Tools.Map;
using protocol;
using UnityEngine;

namespace Planet.Model.Singleplayer.Entity
{
    public abstract class AgeableEntity : Mob, IAgeableEntity
    {
        protected AgeableEntity(IMap map, IToolsService toolsService, IMobAITaskFactory mobAiTaskFactory,
            ILivingEntityCompositor compositor) : base(map, toolsService, mobAiTaskFactory, compositor)
        {
            // Runs after the base constructor has received the compositor; if Compositor is null,
            // Breeding returns null and this call throws.
            Breeding.Initialize(this);
            Age.Initialize(this);
        }

        public ISingleplayerAge Age
        {
            get { return Compositor != null ? Compositor.GetComponent<SingleplayerAge>() : null; }
        }

        public ISingleplayerBreeding Breeding
        {
            get { return Compositor != null ? Compositor.GetComponent<SingleplayerBreeding>() : null; }
        }

        public virtual HashSet<short> LuringItems
        {
            // Builds a new set on each access, holding only the seeds id unless a subclass
            // overrides it.
            get { return new HashSet<short> {BlockFactory.SeedsId}; }
        }

        public override bool IsChild
        {
            // A missing age component counts as a child.
            get { return Age == null || Age.IsChild; }
        }

        public override int Maturity
        {
            // A child maps to 1 and an adult to 0.
            get { return IsChild ? 1 : 0; }
        }

        public abstract IAgeableEntity CreateChild(IAgeableEntity ageableEntity);

        public pMapEntityUpdatedEvent CreateUpdatedEvent()
        {
            var localPosition = Chunk.ToLocalPosition(ChunkPosition, Position);
            // Position is sent relative to its chunk, and hunger and maturity are written into the
            // event after it is created.
            var updatedEvent = EventServiceFactory.CreateMapEntityUpdatedEvent(Id, SingleplayerEntityType, ChunkPosition,
                localPosition, GetCurrentRotationY(), 0, false);
            EventServiceFactory.SpecifyHunger(updatedEvent, Breeding.IsHunger);
            EventServiceFactory.SpecifyMaturity(updatedEvent, this, ToolsService);

            return updatedEvent;
        }

        public virtual void GrowingUp()
        {
        }

        public override void DamageEntity(float damage, pDamageType type, ISingleplayerEntity source = null)
        {
            base.DamageEntity(damage, type, source);

            // A hit that leaves the entity alive and enabled cancels its in-love state.
            if (IsAlive && Enabled)
                Breeding.ResetInLove();
        }

        public override void WriteEntity(NbtCompound nbtCompound)
        {
            base.WriteEntity(nbtCompound);

            // Both components add their tags to the same compound, next to the fields the base
            // wrote.
            Breeding.SaveToNbt(nbtCompound.Tags);
            Age.SaveToNbt(nbtCompound.Tags);
        }

        public override void LoadEntity(NbtCompound entityTag)
        {
            base.LoadEntity(entityTag);

            Age.LoadFromNbt(entityTag);
            Breeding.LoadFromNbt(entityTag);
        }

        protected override void OnLivingUpdate()
        {
            base.OnLivingUpdate();

            // A disabled entity still runs the base living update but skips its age and breeding
            // ticks.
            if (!Enabled)
                return;

            Age.UpdateTick();
            Breeding.UpdateTick();
        }

        protected override void Disable()
        {
            base.Disable();

            Breeding.SetActive(false);
            Age.SetActive(false);
        }

        protected override void Enable()
        {
            base.Enable();

            Breeding.SetActive(true);
            Age.SetActive(true);
        }
    }
}
