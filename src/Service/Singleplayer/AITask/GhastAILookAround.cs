/*
 * Keeps a ghast turning. The task always wants to run; it plays a random left or right rotation
 * animation on start and the idle animation on reset. While the attack target is within 64 units,
 * it eases the ghast's yaw toward that target.
 */
using Planet.Model.Singleplayer.Entity;
using Planet.Tools;

using protocol;
using UnityEngine;

namespace Planet.Service.Singleplayer.AITask
{
    public class GhastAILookAround : EntityAIBase, IGhastAILookAround
    {
        /// <summary>
        /// 4096 squared matches the range of the fireball attack.
        /// </summary>
        private const float SqrDistance = 64 * 64;

        private float _headYRotationVelocity;

        public GhastAILookAround()
        {
            MutexBits = 2;
        }


        public override void ResetTask()
        {
            base.ResetTask();

            Mob.SetAnimation(pMobAnimation.IdleState);
        }

        public override bool ShouldExecute()
        {
            return true;
        }

        public override void StartExecuting()
        {
            Mob.SetAnimation(Random.Range(0, 2) == 0
                                 ? pMobAnimation.RotateLeftState
                                 : pMobAnimation.RotateRightState);
        }

        public override void UpdateTask()
        {
            // With no target in range, the rotation animation alone provides the turning.
            if (Mob.AttackTarget != null && Mob.AttackTarget.GetDistanceSqrToEntity(Mob) < SqrDistance)
            {
                var dirVec = Quaternion.LookRotation(Mob.AttackTarget.Position - Mob.Position);
                var dirEuler = dirVec.eulerAngles;
                // The yaw limit here is 180, against 70 in the watch-closest task.
                dirEuler = new Vector3(
                    dirEuler.x,
                    Planet.Tools.Tools.ClampAngle(dirEuler.y, 180f),
                    Planet.Tools.Tools.ClampAngle(dirEuler.z, 85f));

                float targetRot = Mob.Rotation.y;
                targetRot = MathU.SmoothDampAngle(targetRot, dirEuler.y, ref _headYRotationVelocity, 0.1f, 250f);
                // Only yaw is kept, with pitch and roll zeroed.
                Mob.Rotation = new Vector3(0f, targetRot, 0f);
            }
        }
    }
}
