using Planet.Model.Singleplayer.Entity;
using UnityEngine;

namespace Planet.Service.Singleplayer.AITask
{
    /// <summary>
    /// Makes a grounded mob jump at its attack target when it is between 2 and 4 blocks away.
    /// </summary>
    public class EntityAILeapAtTarget : EntityAIBase, IEntityAILeapAtTarget
    {
        private ISingleplayerEntity _leapTarget;
        private float _leapMotion;
        
        public EntityAILeapAtTarget()
        {
            MutexBits = 5;
        }

        public IEntityAIBase Initialize(IMob mob, float leapMotion)
        {
            _leapMotion = leapMotion;
            return base.Initialize(mob);
        }

        public override bool ContinueExecuting()
        {
            // The leap lasts while the mob is in the air and ends on landing.
            return !Mob.IsGrounded;
        }

        public override bool ShouldExecute()
        {
            _leapTarget = Mob.AttackTarget;

            if (_leapTarget == null)
            {
                return false;
            }

            var distanceSqr = Mob.GetDistanceSqrToEntity(_leapTarget);
            // Besides the distance band (4 and 16 squared), there is one chance in five per check.
            return distanceSqr >= 4.0D && distanceSqr <= 16.0D && Mob.IsGrounded && Random.Range(0, 5) == 0;
        }

        public override void StartExecuting()
        {
            var dx = _leapTarget.Position.x - Mob.Position.x;
            var dz = _leapTarget.Position.z - Mob.Position.z;
            var distance = Mathf.Sqrt(dx * dx + dz * dz);
            var inverseDistance = distance > 0f ? 1f / distance : 0f;
            // Horizontal push is 0.4 along the unit direction to the target plus 1.2 times the
            // current motion; vertical motion is set to the configured value. A target straight
            // overhead gives distance zero and no directional push.
            Mob.Motion = new Vector3(Mob.Motion.x + dx * inverseDistance * 0.5f * 0.8f + Mob.Motion.x * 0.2f, _leapMotion, Mob.Motion.z + dz * inverseDistance * 0.5f * 0.8f + Mob.Motion.z * 0.2f);
        }
    }
}
