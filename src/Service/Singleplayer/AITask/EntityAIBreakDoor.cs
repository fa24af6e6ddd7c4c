/*
 * Has a mob break a closed door over 240 updates, using TargetDoor and EntityPosX/Y/Z from
 * EntityAIDoorInteract. The attempt ends early if the door opens or the mob moves two or more
 * units away.
 */
using Planet.Model.Singleplayer.Entity;
using Planet.Model.Singleplayer.Entity.Mobs;
using Planet.Service.Map;
using Planet.Tools;
using Planet.Tools.Map;
using UnityEngine;

namespace Planet.Service.Singleplayer.AITask
{
    public  class EntityAIBreakDoor : EntityAIDoorInteract, IEntityAIBreakDoor
    {
        private readonly IBlocksProcessService _blockProcessService;
        private int _breakingTime;

        public EntityAIBreakDoor(IBlocksProcessService blockProcessService)
        {
            _blockProcessService = blockProcessService;
        }

        public override bool ShouldExecute()
        {
            return base.ShouldExecute() && !TargetDoor.IsDoorOpen(Mob.Map, EntityPosX, EntityPosY, EntityPosZ);
        }

        public override bool ContinueExecuting()
        {
            var squaredDist = Mob.GetDistanceSqr(EntityPosX, EntityPosY, EntityPosZ);
            // 4.0 is the square of a two-unit reach. Because the limit is <= 240, one more update
            // can run after the break before this turns false.
            return _breakingTime <= 240 && !TargetDoor.IsDoorOpen(Mob.Map, EntityPosX, EntityPosY, EntityPosZ) && squaredDist < 4.0;
        }

        public override void StartExecuting()
        {
            base.StartExecuting();
            _breakingTime = 0;
        }

        public override void UpdateTask()
        {
            base.UpdateTask();

            _breakingTime++;

            if (_breakingTime == 240)
            {
                // Fires only on the update where the counter hits exactly 240, and the door
                // coordinates are truncated to integers.
                TargetDoor.BreakBlock(Mob.Map, _blockProcessService, new Vector3i((int)EntityPosX, (int)EntityPosY, (int)EntityPosZ), null, false);
            }
        }
    }
}
