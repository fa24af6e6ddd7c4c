using System.Collections.Generic;
using Planet.Controller.Entity;
using Planet.Model.Entity;
using Planet.Service.EntityPool;
using Planet.Service.Map;
using Planet.Service.Tools;
using Planet.Tools.Map;
using Planet.View.Entity;
using UnityEngine;
using Uniject.Interface;

namespace Planet.Service.Survival
{
    /// <summary>
    /// Finds the creatures and things of the map the player or a projectile reaches: what a touch
    /// points at, what stands within reach, what lies close enough to be picked up, and what a
    /// flying projectile hits before any block. Blocks in the way hide what is behind them.
    /// </summary>
    public class EntityInteractionService : IEntityInteractionService
    {
        private readonly ISurvivalEntityPoolService _entityPoolService;
        private readonly IPlayerController _playerController;
        private readonly IRayBoxCollisionService _rayBoxCollisionService;
        private readonly IToolsService _toolsService;

        public EntityInteractionService(IEntityPoolService entityPoolService, IPlayerController playerController,
            IRayBoxCollisionService rayBoxCollisionService, IToolsService toolsService)
        {
            // The survival pool holds the map's creatures, projectiles and dropped things.
            _entityPoolService = (ISurvivalEntityPoolService) entityPoolService;
            _playerController = playerController;
            _rayBoxCollisionService = rayBoxCollisionService;
            _toolsService = toolsService;
        }

        /// <summary>
        /// The nearest living creature the touch points at within hitting distance, if no block
        /// is nearer.
        /// </summary>
        public ILivingMapEntity FindEntityInteraction(Vector2 fingerPosition)
        {
            Ray ray = _playerController.ScreenPointToRay(fingerPosition);
            float distance = BlockDistance(ray, _toolsService.SetupProtocolSettings.MaxHitDistance);
            float entityDistance;
            return NearestLivingEntity(ray, distance, long.MinValue, long.MinValue, out entityDistance);
        }

        public List<IMapEntity> GetDroppableItemEntitiesNearPlayer()
        {
            var result = new List<IMapEntity>();
            Vector3 playerPosition = _playerController.Position;
            float radiusSqr = _toolsService.SetupProtocolSettings.PickUpRadiusSqr;
            foreach (IDroppableItemView view in _entityPoolService.DroppableItemsPool.Values)
            {
                IMapEntity entity = view.MapEntity;
                if (entity != null && (entity.Position - playerPosition).sqrMagnitude <= radiusSqr)
                {
                    result.Add(entity);
                }
            }
            return result;
        }

        public List<ILivingMapEntity> GetEnemiesWithinAttackingZone()
        {
            var result = new List<ILivingMapEntity>();
            Vector3 playerPosition = _playerController.Position;
            float reach = _toolsService.SetupProtocolSettings.MaxHitDistance;
            foreach (ILivingMapEntity entity in LivingEntities())
            {
                if ((entity.Position - playerPosition).sqrMagnitude <= reach * reach)
                {
                    result.Add(entity);
                }
            }
            return result;
        }

        /// <summary>
        /// Where a projectile flying along the ray for the distance first hits: a living creature
        /// other than itself and its shooter, or else a block. A projectile that hits a creature
        /// is to be hidden. Null when it hits nothing.
        /// </summary>
        public Vector3? ProjectileEntityCheckIntersection(long projectileEntityId, long shooterId, Ray ray, float distance,
            out bool shouldBeHidden)
        {
            float blockDistance = BlockDistance(ray, distance);
            float entityDistance;
            ILivingMapEntity entity = NearestLivingEntity(ray, blockDistance, projectileEntityId, shooterId, out entityDistance);
            if (entity != null)
            {
                shouldBeHidden = true;
                return ray.GetPoint(entityDistance);
            }
            shouldBeHidden = false;
            return blockDistance < distance ? ray.GetPoint(blockDistance) : (Vector3?) null;
        }

        public List<IArrowEntity> GetArrowEntities()
        {
            var result = new List<IArrowEntity>();
            foreach (IMapEntityView view in _entityPoolService.MapEntityPool.Values)
            {
                var arrow = view.MapEntity as IArrowEntity;
                if (arrow != null)
                {
                    result.Add(arrow);
                }
            }
            return result;
        }

        /// <summary>
        /// True when a living creature stands in the cell a block would be built in, next to the
        /// block the touch points at.
        /// </summary>
        public bool CheckIntersectionBetweenBlockAndEnemies(Vector2 fingerPosition)
        {
            Ray ray = _playerController.ScreenPointToRay(fingerPosition);
            Vector3i? blockPosition;
            Vector3i? buildPosition;
            Vector3? intersection;
            _rayBoxCollisionService.Raycast(ray, out blockPosition, out buildPosition, out intersection);
            if (!buildPosition.HasValue)
            {
                return false;
            }
            Vector3i cell = buildPosition.Value;
            var cellBox = new AABB(cell.X, cell.Y, cell.Z, cell.X + 1, cell.Y + 1, cell.Z + 1);
            foreach (ILivingMapEntity entity in LivingEntities())
            {
                if (entity.BoundingBox != null && entity.BoundingBox.IntersectWith(cellBox))
                {
                    return true;
                }
            }
            return false;
        }

        public IList<IReleasable> Release()
        {
            return null;
        }

        /// <summary>
        /// How far along the ray the first block lies, or the given distance when there is none
        /// that near.
        /// </summary>
        private float BlockDistance(Ray ray, float distance)
        {
            Vector3? hit = _rayBoxCollisionService.Intersection(ray, distance).Second;
            return hit.HasValue ? Mathf.Min(distance, (hit.Value - ray.origin).magnitude) : distance;
        }

        private ILivingMapEntity NearestLivingEntity(Ray ray, float maxDistance, long excludedId, long otherExcludedId,
            out float distance)
        {
            ILivingMapEntity nearest = null;
            distance = maxDistance;
            foreach (ILivingMapEntity entity in LivingEntities())
            {
                if (entity.Id == excludedId || entity.Id == otherExcludedId || entity.BoundingBox == null)
                {
                    continue;
                }
                float hit = _rayBoxCollisionService.RayBoxIntersection(ray, entity.BoundingBox.Center, entity.BoundingBox.Size);
                if (hit <= distance)
                {
                    distance = hit;
                    nearest = entity;
                }
            }
            return nearest;
        }

        private IEnumerable<ILivingMapEntity> LivingEntities()
        {
            foreach (IMapEntityView view in _entityPoolService.MapEntityPool.Values)
            {
                var entity = view.MapEntity as ILivingMapEntity;
                if (entity != null && !entity.Dead)
                {
                    yield return entity;
                }
            }
        }
    }
}
