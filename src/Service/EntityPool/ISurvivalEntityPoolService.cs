/*
 * Extends the enemy pool for survival play by exposing droppable items, map entities and splash
 * entities in one interface, along with player-hit and entity-killed events. It repeats members of
 * the droppable and map entity pools, such as the pickup lock sets and the delayed unlock, instead
 * of inheriting those interfaces.
 */
namespace Planet.Service.EntityPool
{
    using System;
    using System.Collections.Generic;
    using Planet.Tools.Map;
    using Planet.View.Entity;
    using protocol;
    using UnityEngine;

    public interface ISurvivalEntityPoolService : IEntityPoolService
    {
        event Action<string, Vector3, bool> PlayerHit;

        event Action<string, long, string, pDamageType> EntityKilled;

        event Action<long, long, Ray, float> CheckIntersection;

        event Action DroppableItemAdded;

        HashSet<long> DropItemsLockedForPickUp { get; set; }

        Dictionary<Vector3i, List<IDroppableItemView>> DroppableItems { get; }

        Dictionary<long, IDroppableItemView> DroppableItemsPool { get; }

        Dictionary<long, IMapEntityView> MapEntityPool { get; }

        Dictionary<Vector3i, List<IMapEntityView>> MapEntities { get; }

        Dictionary<long, ISplashEntityView> SplashEntityPool { get; }

        HashSet<long> ArrowsLockedForPickUp { get; set; }

        void CheckInitialAnimationDroppableItem();

        /// <summary>
        /// Remove entity
        /// </summary>
        /// <param name="id">Id</param>
        void RemoveDroppableItem(long id);

        /// <summary>
        /// The default interval of 3000 matches the droppable pool.
        /// </summary>
        void DelayedUnlockItemPickup(long id, float dropItemUnlockInterval = 3000f);

        /// <summary>
        /// Looks up a single map entity view by id.
        /// </summary>
        IMapEntityView GetMapEntity(long id);

        /// <summary>
        /// Takes the picking player's position along with the item id, as PickUpItem does in the
        /// other pools.
        /// </summary>
        void PickUpDropItem(long id, Vector3 sourcePlayerPosition);
    }
}
