/*
 * Moves a mob toward its current attack target by way of intermediate blocks. ShouldExecute takes
 * Mob.AttackTarget, requires it within maxTargetDistance, and asks the random position generator
 * for a block toward it. StartExecuting paths there at the configured speed. The task lasts while
 * a path exists and the target is alive and still in range. Initialize sets speed and range and
 * must run first.
 */
using Planet.Model.Singleplayer.Entity;
using Planet.Tools;
using UnityEngine;

namespace Planet.Service.Singleplayer.AITask
{
    public class EntityAiMoveTowardsTarget : EntityAIBase, IEntityAIMoveTowardsTarget
    {
        private readonly IRandomPositionGenerator _randomPositionGenerator;
        private float maxTargetDistance;
        private float movePosX;
        private float movePosY;
        private float movePosZ;
        private float speed;
        private ILivingEntity targetEntity;

        public EntityAiMoveTowardsTarget(IRandomPositionGenerator randomPositionGenerator)
        {
            _randomPositionGenerator = randomPositionGenerator;
        }

        public override bool ContinueExecuting()
        {
            // The range test is squared: a maximum distance of 16 means the squared distance must
            // stay below 256.
            return !Mob.PathNavigate.NoPath() && targetEntity.IsAlive && targetEntity.GetDistanceSqr(Mob.Position.x, Mob.Position.y, Mob.Position.z) < maxTargetDistance * maxTargetDistance;
        }

        public override void ResetTask()
        {
            targetEntity = null;
        }

        public override bool ShouldExecute()
        {
            targetEntity = Mob.AttackTarget;
            if (targetEntity == null)
            {
                return false;
            }
            // A target farther than maxTargetDistance away is not moved toward.
            if (targetEntity.GetDistanceSqr(Mob.Position.x, Mob.Position.y, Mob.Position.z) > maxTargetDistance * maxTargetDistance)
            {
                return false;
            }

            Vector3? pos = _randomPositionGenerator.FindRandomTargetBlockTowards(Mob, 16, 7, targetEntity.Position, true);

            // If no block is found toward the target, the task does not start.
            if (!pos.HasValue)
            {
                return false;
            }

            movePosX = pos.Value.x;
            movePosY = pos.Value.y;
            movePosZ = pos.Value.z;
            return true;
        }

        public override void StartExecuting()
        {
            Mob.PathNavigate.TryMoveToXYZ(movePosX, movePosY, movePosZ, speed, false, false);
        }

        public IEntityAIBase Initialize(IMob mob, float speedIn, float targetMaxDistance)
        {
            speed = speedIn;
            maxTargetDistance = targetMaxDistance;
            MutexBits = 1;
            return Initialize(mob);
        }
    }
}
