/*
 * Idle look-around. About one check in fifty starts it. It then plays a left or right rotation
 * animation chosen at random, counts down a tick budget on each update, and puts the mob back into
 * the idle animation on reset.
 */
using Planet.Model.Singleplayer.Entity;
using Planet.Tools;

using protocol;

using UnityEngine;

namespace Planet.Service.Singleplayer.AITask
{
    public class EntityAILookIdle : EntityAIBase, IEntityAILookIdle
    {
        private float _lookX;
        private float _lookZ;
        private int _idleTime;

        public EntityAILookIdle()
        {
            MutexBits = 3;
        }

        public override bool ShouldExecute()
        {
            return UnityEngine.Random.Range(0f, 1f) < 0.02f;
        }

        public override bool ContinueExecuting()
        {
            return _idleTime >= 0;
        }

        public override void StartExecuting()
        {
            SLogger.Log(SLogger.LogComponents.Mobs, () => "Start idle ai task: " + Mob.EntityType);

            Mob.SetAnimation(Random.Range(0, 2) == 0
                                 ? pMobAnimation.RotateLeftState
                                 : pMobAnimation.RotateRightState);

            // ContinueExecuting holds while the counter is non-negative, so the task lasts until
            // 21 decrements take it below zero.
            _idleTime = 20;
        }

        public override void UpdateTask()
        {
            _idleTime--;
        }

        public override void ResetTask()
        {
            base.ResetTask();
            Mob.SetAnimation(pMobAnimation.IdleState);
        }
    }
}
