/*
 * Turns a mob to face a nearby entity for a short time. With a 2% chance per check it looks for a
 * target. When the watched type is exactly ISingleplayerPlayer, the target is the player if within
 * range; otherwise it is the nearest entity of that type in the mob's bounding box expanded by the
 * distance horizontally and 3 vertically. It then looks for 100 to 139 updates, stopping early if
 * the target dies or leaves range, and eases the mob's yaw toward it.
 */
using System;

using Planet.Model.Singleplayer.Entity;
using Planet.Model.Singleplayer.Entity.Player;
using Planet.Service.Singleplayer.Physics;
using Planet.Tools;

using UnityEngine;

namespace Planet.Service.Singleplayer.AITask
{
    public class EntityAIWatchClosest : EntityAIBase, IEntityAIWatchClosest
    {
        private readonly IEntityPhysicsService _entityPhysicsService;
        private readonly ISingleplayerPlayer _watched;
        /// <summary>
        /// Set by ShouldExecute and cleared on reset; the other methods read it.
        /// </summary>
        protected ILivingEntity ClosestEntity;
        private float _distance;
        private int _lookTime;
        private float _possibility;
        private Type _watchedClassType;
        private float _sqrDistance;
        private float _headYRotationVelocity;

        public EntityAIWatchClosest(IEntityPhysicsService entityPhysicsService,
                                    ISingleplayerPlayerHolder singleplayerPlayerHolder)
        {
            _entityPhysicsService = entityPhysicsService;
            _watched = singleplayerPlayerHolder.Player;
        }

        public IEntityAIWatchClosest Initialize(IMob mob, Type classType, float distance)
        {
            Initialize(mob);
            _watchedClassType = classType;
            _distance = distance;
            // The squared radius avoids square roots in distance checks; a distance of 8 gives 64.
            _sqrDistance = _distance * _distance;
            _possibility = 0.02f;
            // Set here rather than in the constructor, so the value applies only after Initialize.
            MutexBits = 2;
            return this;
        }

        public override bool ShouldExecute()
        {
            if (UnityEngine.Random.Range(0f, 1f) >= _possibility)
            {
                return false;
            }

            // Exact type comparison; any other type, even a concrete player type, goes through the
            // physics search instead.
            if (_watchedClassType == typeof(ISingleplayerPlayer))
            {
                ClosestEntity = Mob.GetDistanceSqrToEntity(_watched) < _sqrDistance ? _watched : null;
            }
            else
            {
                // The as-cast yields null for entities that are not ILivingEntity, which counts as
                // no target.
                ClosestEntity =
                    _entityPhysicsService.FindNearestEntityWithinAABB(
                        _watchedClassType,
                        Mob.BoundingBox.Expand(_distance, 3f, _distance),
                        Mob) as ILivingEntity;
            }

            return ClosestEntity != null;
        }

        public override bool ContinueExecuting()
        {
            return ClosestEntity != null && ClosestEntity.IsAlive &&
                   !(Mob.GetDistanceSqrToEntity(ClosestEntity) > _sqrDistance) && _lookTime > 0;
        }

        public override void StartExecuting()
        {
            SLogger.Log(SLogger.LogComponents.Mobs, () => "Start EntityAiWatchClosest: " + Mob.Id);
            // Unity's integer Range excludes the upper bound, so this gives 100 to 139 updates.
            _lookTime = 100 + UnityEngine.Random.Range(0, 40);
        }

        public override void ResetTask()
        {
            base.ResetTask();
            ClosestEntity = null;
        }

        public override void UpdateTask()
        {
            if (ClosestEntity == null || Mob == null || !Mob.IsAlive)
            {
                return;
            }

            var dirVec = Quaternion.LookRotation(ClosestEntity.Position - Mob.Position);
            var dirEuler = dirVec.eulerAngles;
            // Only the y component of this clamped vector is used below.
            dirEuler = new Vector3(
                dirEuler.x,
                Planet.Tools.Tools.ClampAngle(dirEuler.y, 70f),
                Planet.Tools.Tools.ClampAngle(dirEuler.z, 85f));

            float targetRot = Mob.Rotation.y;
            // The ref velocity field persists between updates, so the easing continues smoothly
            // from one call to the next.
            targetRot = MathU.SmoothDampAngle(targetRot, dirEuler.y, ref _headYRotationVelocity, 0.1f, 250f);
            // Pitch and roll are zeroed, so only the mob's yaw changes.
            Mob.Rotation = new Vector3(0f, targetRot, 0f);
            _lookTime--;
        }
    }
}
