/*
 * Keeps a tamed, non-staying pet near its owner. The task starts at the minimum distance,
 * continues while the owner is beyond the maximum, and every eleventh update re-paths to the
 * owner. When the owner is more than 12 units away, it also teleports the pet onto a free spot
 * around the owner. Water avoidance is turned off while the task runs and back on in ResetTask.
 * Initialize(entity, minDist, maxDist) stores both distances squared.
 */
using Planet.Model.Singleplayer.Entity;
using Planet.Tools;
using Planet.Tools.Map;
using UnityEngine;

namespace Planet.Service.Singleplayer.AITask
{
    public  class EntityAIFollowOwner : EntityAIBase, IEntityAIFollowOwner
    {
        private float _maxDistSqr;
        private float _minDistSqr;
        private ITameableEntity _tameableEntity;
        private int _ticks;

        public EntityAIFollowOwner()
        {
        }

        public override void ResetTask()
        {
            base.ResetTask();
            _tameableEntity.PathNavigate.AvoidsWater = true;
        }

        public override void StartExecuting()
        {
            base.StartExecuting();
            _ticks = 0;
            _tameableEntity.PathNavigate.AvoidsWater = false;
        }

        public override bool ContinueExecuting()
        {
            return _tameableEntity.Tame.IsTamed && !_tameableEntity.IsStaying && _tameableEntity.Tame.Owner.GetDistanceSqrToEntity(_tameableEntity) > _maxDistSqr;
        }

        public override bool ShouldExecute()
        {
            return _tameableEntity.Tame.IsTamed && !_tameableEntity.IsStaying && _tameableEntity.Tame.Owner.GetDistanceSqrToEntity(_tameableEntity) >= _minDistSqr;
        }

        public override void UpdateTask()
        {
            // Starting from 0, the first update acts and sets 10. The next ten updates see 10 down
            // to 1 and return, so the pet re-paths on updates 1, 12, 23 and so on.
            if (_ticks-- > 0)
            {
                return;
            }

            _ticks = 10;
            _tameableEntity.PathNavigate.TryMoveToEntityLiving(_tameableEntity.Tame.Owner, _tameableEntity.Speed);

            if (!(_tameableEntity.GetDistanceSqrToEntity(_tameableEntity.Tame.Owner) > 12.0f * 12.0f))
                return;

            var x = _tameableEntity.Tame.Owner.Position3I.X - 2;
            var z = _tameableEntity.Tame.Owner.Position3I.Z - 2;
            var min = MathU.FloorToInt(_tameableEntity.Tame.Owner.BoundingBox.MinY);

            // Scans the 5x5 grid of columns around the owner, skipping the inner 3x3, so only the
            // 16 edge cells are tried, in order of i then j. For an owner at x 10, z 20 the first
            // cell is (8, 18). A cell needs a block id other than 0 one below the owner's feet and
            // two non-obstacle blocks above it, and the pet is placed on the first such cell.
            for (var i = 0; i <= 4; i++)
            {
                for (var j = 0; j <= 4; j++)
                {
                    if (i < 1 || j < 1 || i > 3 || j > 3)
                    {
                        var position = new Vector3i(x+i,min-1,z+j);
                        if (_tameableEntity.Map.GetBlockData(position).Id != 0 &&
                            !_tameableEntity.Map.GetBlockData(position + Vector3i.Up).IsObstacle &&
                            !_tameableEntity.Map.GetBlockData(position + Vector3i.Up + Vector3i.Up).IsObstacle)
                        {
                            _tameableEntity.SetPositionAndBounds((Vector3)(position + Vector3i.Up));
                            _tameableEntity.PathNavigate.ClearPathEntity();
                            return;
                        }
                    }
                }
            }
        }

        public IEntityAIBase Initialize(ITameableEntity entity, float minDist, float maxDist)
        {
            _minDistSqr = minDist * minDist;
            _maxDistSqr = maxDist * maxDist;
            _tameableEntity = entity;
            MutexBits = 3;
            return base.Initialize(entity);
        }
    }
}
