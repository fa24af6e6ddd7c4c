/*
 * Tracks the tamed state of a tameable living entity. Initialize binds the entity as _owner, and
 * Owner holds the living entity it was tamed by, so IsTamed is true whenever Owner is set. Tame
 * switches the entity to its tame skin, sends a map-entity-updated event naming the tame owner,
 * plays the heart animation and raises TameStateChanged. Only a tamed flag is saved, and loading a
 * tamed entity tames it again to the physics service's player entity.
 */
using System;
using System.Collections.Generic;
using LibNbt.Tags;
using Planet.Model.Entity;
using Planet.Model.Map;
using Planet.Model.Map.Item;
using Planet.Service.Network;
using Planet.Service.Singleplayer.Components;
using Planet.Service.Singleplayer.Physics;
using Planet.Tools.Extensions;
using UnityEngine;
using Uniject.Interface;

namespace Planet.Model.Singleplayer.Entity
{
    public class SingleplayerTame : ISingleplayerTame
    {
        private ITameableEntity _owner;
        private IEntityPhysicsService _entityPhysicsService;
        private IProcessEventService _processEventService;
        public event Action TameStateChanged;

        public SingleplayerTame(IEntityPhysicsService entityPhysicsService, IProcessEventService processEventService)
        {
            _entityPhysicsService = entityPhysicsService;
            _processEventService = processEventService;
        }

        public bool IsTamed
        {
            get { return Owner != null; }
        }
        public ILivingEntity Owner { get; private set; }

        public void Initialize(ILivingEntity owner)
        {
            // The cast throws InvalidCastException when the entity is not an ITameableEntity.
            _owner = (ITameableEntity)owner;
        }

        public IList<IReleasable> Release()
        {
            _owner = null;
            _entityPhysicsService = null;
            _processEventService = null;
            Owner = null;
            return new List<IReleasable>();
        }

        public bool IsTamingItem(ItemStack currentItem)
        {
            // Matches the item's id against the entity's list of taming items.
            return _owner.TamingItems.Contains(currentItem.Item.Id);
        }

        public void LoadFromNbt(LibNbt.Tags.NbtCompound compound)
        {
            if (compound.Get<LibNbt.Tags.NbtByte>("IsTamed").Value == 1)
            {
                // No owner is stored, so a loaded tame always belongs to the current player
                // entity.
                Tame(_entityPhysicsService.PlayerEntity);
            }
        }

        public void SaveToNbt(List<LibNbt.Tags.NbtTag> tags)
        {
            tags.Add(new NbtByte("IsTamed", (byte)(IsTamed ? 1 : 0)));
        }

        public void Tame(ILivingEntity owner)
        {
            Owner = owner;

            var localPosition = Chunk.ToLocalPosition(_owner.Position);
            // Degrees become radians after wrapping to under 360, e.g. 450 becomes 90 and then
            // about 1.5708; Rotation.x feeds rotationY and Rotation.y feeds rotationX.
            var rotationY = 0.01745329f*(_owner.Rotation.x%360);
            var rotationX = 0.01745329f*(_owner.Rotation.y%360);

            var entityUpdated = EventServiceFactory.CreateMapEntityUpdatedEvent(
                _owner.Id,
                _owner.EntityType.ToPType(),
                _owner.ChunkPosition,
                localPosition,
                rotationX,
                rotationY,
                false);

            // The skin is switched before the event is built from the entity, so the update
            // carries the tame skin.
            _owner.SkinId = _owner.TameSkinId;
            EventServiceFactory.SpecifyTameOwner(entityUpdated, _owner);

            _processEventService.ProcessMapEntityUpdatedEvent(entityUpdated);
            _owner.SetAnimation(protocol.pMobAnimation.HEART);

            OnTameStateChanged();
        }

        private void OnTameStateChanged()
        {
            // No handler may be attached, so the event is raised only when one is.
            if (TameStateChanged != null)
            {
                TameStateChanged();
            }
        }
    }
}
