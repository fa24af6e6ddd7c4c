/*
 * Line-of-sight checks for one mob, with a per-target cache. CanSee first asks the mob's own
 * CanSeeTarget, and a quick check stops there. A full check consults the seen and unseen lists,
 * and otherwise casts a ray between the top points of the two entities. Each result is cached
 * until ClearSensingCache empties both lists.
 */
using System.Collections;

using Planet.Model.Map.Block;
using Planet.Model.Singleplayer.Entity;
using Planet.Service.Map;
using Planet.Tools;

using UnityEngine;

namespace Planet.Service.Singleplayer.AITask
{
    public class EntitySenses : IEntitySenses
    {
        /// <summary>
        /// ArrayList.Contains compares by Equals, so with reference equality each entity is cached
        /// once per list.
        /// </summary>
        private readonly ArrayList _seenEntities = new ArrayList();
        private readonly ArrayList _unseenEntities = new ArrayList();
        private IMob _entity;
        private readonly IRayBoxCollisionService _rayBoxCollisionService;

        public EntitySenses(IRayBoxCollisionService rayBoxCollisionService)
        {
            _rayBoxCollisionService = rayBoxCollisionService;
        }

        public IEntitySenses Initialize(IMob entity)
        {
            _entity = entity;
            return this;
        }

        public void ClearSensingCache()
        {
            _seenEntities.Clear();
            _unseenEntities.Clear();
        }

        /// <summary>
        /// Cached answers ignore later movement, so callers must clear the cache to get fresh full
        /// checks.
        /// </summary>
        public bool CanSee(ILivingEntity targetEntity, bool forceFullCheck = false)
        {
            if (!_entity.CanSeeTarget(targetEntity))
            {
                return false;
            }

            if (!forceFullCheck)
            {
                return true;
            }

            if (_seenEntities.Contains(targetEntity))
            {
                return true;
            }

            if (_unseenEntities.Contains(targetEntity))
            {
                return false;
            }

            // Adding each entity's height casts the ray from the top of one entity to the top of
            // the other.
            Vector3 targetEndPosition = targetEntity.Position;
            targetEndPosition.y += targetEntity.Height;
            Vector3 selfEndPosition = _entity.Position;
            selfEndPosition.y += _entity.Height;

            var selfRay = new Ray(
                selfEndPosition,
                (targetEndPosition - selfEndPosition).normalized);

            var distance = Vector3.Distance(selfEndPosition, targetEndPosition);

            // The ray is limited to the distance between the two points; a value in Second counts
            // as blocked, so the target is treated as unseen.
            var result = !_rayBoxCollisionService.Intersection(selfRay, distance, false, false, BlockSet.RayMissBlocks).Second.HasValue;

            if (result)
            {
                _seenEntities.Add(targetEntity);
            }
            else
            {
                _unseenEntities.Add(targetEntity);
            }

            return result;
        }
    }
}
