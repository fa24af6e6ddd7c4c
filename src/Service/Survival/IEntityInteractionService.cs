/*
 * Finds entities for player interaction: the entity under a finger position, dropped items near
 * the player, enemies in attack range, and arrow entities.
 */
using Planet.Model.Entity;
using System.Collections.Generic;
using UnityEngine;
using Uniject.Interface;

namespace Planet.Service.Survival
{
    public interface IEntityInteractionService : IReleasable
    {
        ILivingMapEntity FindEntityInteraction(Vector2 fingerPosition);

        List<IMapEntity> GetDroppableItemEntitiesNearPlayer();

        List<ILivingMapEntity> GetEnemiesWithinAttackingZone();

        /// <summary>
        /// The Vector3? return lets a call yield no hit point. shouldBeHidden is an out parameter,
        /// so every path must assign it.
        /// </summary>
        Vector3? ProjectileEntityCheckIntersection(long projectileEntityId, long shooterId, Ray ray, float distance, out bool shouldBeHidden);

        List<IArrowEntity> GetArrowEntities();

        bool CheckIntersectionBetweenBlockAndEnemies(Vector2 fingerPosition);
    }
}
