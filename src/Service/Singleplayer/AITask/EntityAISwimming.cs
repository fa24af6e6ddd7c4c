/*
 * Keeps a mob afloat. Initialize lets its pathfinder plan through water, the task runs whenever
 * the mob is in water or lava, and each update makes it jump 80% of the time.
 */
using Planet.Model.Singleplayer.Entity;

using UnityEngine;

namespace Planet.Service.Singleplayer.AITask
{
    public class EntityAISwimming : EntityAIBase, IEntityAISwimming
    {
        public EntityAISwimming()
        {
            MutexBits = 4;
        }

        public override IEntityAIBase Initialize(IMob mob)
        {
            base.Initialize(mob);
            Mob.PathNavigate.CanSwim = true;
            return this;
        }

        public override bool ShouldExecute()
        {
            return Mob.IsInWater || Mob.IsInLava;
        }

        public override void UpdateTask()
        {
            if (UnityEngine.Random.Range(0f, 1f) < 0.8f)
            {
                Mob.JumpHelper.SetJumping();
            }
        }

        /// <summary>
        /// The empty override means the base reset logic is skipped for this task.
        /// </summary>
        public override void ResetTask()
        {
        }
    }
}
