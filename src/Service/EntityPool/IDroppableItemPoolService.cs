/*
 * Pool of droppable item views on the shared entity-pool base, keyed by id and grouped by Vector3i
 * position. Updates arrive through MapEntityUpdated with pMapEntityUpdatedEvent, and pickups
 * through PickUpItem with the player's position. A set of ids locked for pickup sits beside
 * DelayedUnlockItemPickup.
 */
namespace Planet.Service.EntityPool
{
    using System;
    using System.Collections.Generic;
    using Planet.Tools.Map;
    using Planet.View.Entity;
    using protocol;
    using Uniject.Interface;
    using UnityEngine;

    public interface IDroppableItemPoolService : IEntityPoolServiceBase<IDroppableItemView>, IReleasable
    {
        event Action DroppableItemAdded;

        event Action<IDroppableItemView> DroppableItemPositionChanged; 

        HashSet<long> DropItemsLockedForPickUp { get; set; }

        Dictionary<Vector3i, List<IDroppableItemView>> DroppableItems { get; }

        Dictionary<long, IDroppableItemView> DroppableItemsPool { get; } 

        void CheckAnimationDroppableItems();

        /// <summary>
        /// The unlock interval defaults to 3000, the same as the survival pool's matching method.
        /// </summary>
        void DelayedUnlockItemPickup(long id, float dropItemUnlockInterval = 3000f);

        void MapEntityUpdated(pMapEntityUpdatedEvent @event);

        void PickUpItem(long id, Vector3 sourcePlayerPosition);

        /// <summary>
        /// Removes entity from from all lists 
        /// </summary>
        /// <param name="id">Entity ID</param>
        void RemoveEntity(long id);
    }
}
