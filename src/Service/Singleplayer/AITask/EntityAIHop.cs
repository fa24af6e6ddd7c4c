/*
 * Moves a slime in hops. While it is on the ground or in water, it waits a random 10 to 29 updates
 * with its movement speed held at zero. It regains speed for the last few of those updates, then
 * gets a forward push and jumps.
 */
using Planet.Model.Singleplayer.Entity;
using Planet.Model.Singleplayer.Entity.Mobs;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Planet.Service.Singleplayer.AITask
{
    public class EntityAIHop : EntityAIBase, IEntityAIHop
    {
        protected const int StartJumpTick = 3;
        protected const int TicksInAir = 14;
        protected int JumpDelay;

        public EntityAIHop()
        {
            MutexBits = 2;
        }

        public override bool ShouldExecute()
        {
            return true;
        }

        public override void UpdateTask()
        {
            if ((Mob.IsInWater || Mob.IsGrounded) && JumpDelay > StartJumpTick)
            {
                Mob.MoveHelper.Speed = 0.0F;
            }

            // At exactly 3 updates left the normal speed returns. The mob steers in the final
            // updates before the jump and keeps that speed while airborne, because the zeroing
            // above applies only on the ground or in water.
            if (JumpDelay == StartJumpTick)
            {
                Mob.MoveHelper.Speed = Mob.Speed;
            }

            if (Mob.IsInWater || Mob.IsGrounded)
            {
                // The post-decrement tests the old value. A delay of 0, as on the very first
                // update, jumps at once; otherwise the count drops by one on each grounded or
                // in-water update.
                if (JumpDelay-- <= 0)
                {
                    JumpDelay = Random.Range(10, 30);

                    // Adds 0.05 of velocity along the mob's yaw just before the jump.
                    Mob.AddVelocity(Quaternion.Euler(0.0f, Mob.Rotation.y, 0.0f) * Vector3.forward * 0.05f);
                    Mob.Jump();
                }
            }
        }

        public IEntityAIBase Initialize(ISlime slime)
        {
            return base.Initialize(slime);
        }
    }
}
