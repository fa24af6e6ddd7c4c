/*
 * Idle flight. Whenever the pathfinder has no path, start picks a random point in a cube reaching
 * 16 units from the mob on each axis and moves there while ignoring ground. ContinueExecuting
 * returning false limits each activation to that single start.
 */
using Planet.Model.Singleplayer.Entity;
using Planet.Tools;

using UnityEngine;

namespace Planet.Service.Singleplayer.AITask
{
    public class GhastAIRandomFly : EntityAIBase, IGhastAIRandomFly
    {
        public GhastAIRandomFly()
        {
            MutexBits = 1;
        }

        public override bool ContinueExecuting()
        {
            return false;
        }

        public override bool ShouldExecute()
        {
            return Mob.PathNavigate.NoPath();
        }

        public override void StartExecuting()
        {
            // Each axis maps Random.value in [0, 1] to [-1, 1] and scales it by 16; a value of
            // 0.75 gives +8.
            Vector3 xyz = new Vector3(Random.value * 2f - 1f, Random.value * 2f - 1f, Random.value * 2f - 1f) * 16f +
                          Mob.Position;

            Mob.PathNavigate.TryMoveToXYZ(xyz.x, xyz.y, xyz.z, Mob.Speed, ignoreOnGround: true);
        }
    }
}
