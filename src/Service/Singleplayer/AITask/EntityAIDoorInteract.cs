using Planet.Model.Map.Block.Data;
using Planet.Model.Map.Block.Material;
using Planet.Service.Path;
using UnityEngine;

namespace Planet.Service.Singleplayer.AITask
{
    /// <summary>
    /// Starts when a mob that may path through closed wooden doors bumps into one on its path, and
    /// runs until the mob has walked past the door. TargetDoor and EntityPos* name the door's
    /// lower block.
    /// </summary>
    public class EntityAIDoorInteract : EntityAIBase, IEntityAIDoorInteract
    {
        /// <summary>
        /// A door counts when its block is within 1.5 blocks horizontally (squared 2.25).
        /// </summary>
        private const float ReachDistanceSqr = 2.25f;

        /// <summary>
        /// How many points past the current one are searched for a door.
        /// </summary>
        private const int PointsAhead = 2;

        protected DoorBlock TargetDoor;
        protected int EntityPosX;
        protected int EntityPosY;
        protected int EntityPosZ;

        private bool _hasPassedDoor;
        private float _startOffsetX;
        private float _startOffsetZ;

        public override bool ShouldExecute()
        {
            if (!Mob.IsCollidedHorizontally)
            {
                return false;
            }

            IPathNavigate pathNavigate = Mob.PathNavigate;
            IPathEntity path = pathNavigate.CurrentPath;
            if (path == null || path.IsFinished || !pathNavigate.CanPassClosedWoodenDoors)
            {
                return false;
            }

            int last = Mathf.Min(path.CurrentPathIndex + PointsAhead, path.PathLength - 1);
            for (int i = path.CurrentPathIndex; i <= last; i++)
            {
                IPathPoint point = path.GetPathPointFromIndex(i);
                if (Mob.GetDistanceSqr(point.X + 0.5f, Mob.Position.y, point.Z + 0.5f) <= ReachDistanceSqr && FindDoor(point.X, point.Y, point.Z))
                {
                    return true;
                }
            }

            // The mob may already stand in the doorway.
            return FindDoor(Mathf.FloorToInt(Mob.Position.x), Mathf.FloorToInt(Mob.Position.y), Mathf.FloorToInt(Mob.Position.z));
        }

        public override bool ContinueExecuting()
        {
            return !_hasPassedDoor;
        }

        public override void StartExecuting()
        {
            _hasPassedDoor = false;
            _startOffsetX = EntityPosX + 0.5f - Mob.Position.x;
            _startOffsetZ = EntityPosZ + 0.5f - Mob.Position.z;
        }

        /// <summary>
        /// The mob has passed once the door's centre lies on the other side of it than at the
        /// start, that is once the two offsets point away from each other.
        /// </summary>
        public override void UpdateTask()
        {
            float offsetX = EntityPosX + 0.5f - Mob.Position.x;
            float offsetZ = EntityPosZ + 0.5f - Mob.Position.z;
            if (_startOffsetX * offsetX + _startOffsetZ * offsetZ < 0f)
            {
                _hasPassedDoor = true;
            }
        }

        /// <summary>
        /// Remembers the wooden door at the cell, if there is one.
        /// </summary>
        private bool FindDoor(int x, int y, int z)
        {
            var door = Mob.Map.GetBlock(x, y, z) as DoorBlock;
            if (door == null || door.Material != BlockMaterial.Wood)
            {
                return false;
            }

            TargetDoor = door;
            EntityPosX = x;
            EntityPosY = y;
            EntityPosZ = z;
            return true;
        }
    }
}
