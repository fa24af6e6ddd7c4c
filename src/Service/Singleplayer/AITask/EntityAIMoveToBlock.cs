/*
 * Base task for walking to a nearby block accepted by ShouldMoveTo, which subclasses override.
 * ShouldExecute scans outward from the mob for the first accepted block and plans a path to it.
 * StartExecuting hands that path to navigation and starts a 100-call cooldown, which ShouldExecute
 * counts down before it searches again. UpdateTask clears the path if the mob has neither moved
 * nor turned over 20 updates. Initialize sets the search radius and mutex bits and must run first.
 */
using Planet.Model.Map;
using Planet.Model.Singleplayer.Entity;
using Planet.Service.Map;
using Planet.Service.Path;
using Planet.Service.Singleplayer.Physics;
using Planet.Tools.Map;
using protocol;
using UnityEngine;

namespace Planet.Service.Singleplayer.AITask
{
    public class EntityAIMoveToBlock : EntityAIBase, IEntityAIMoveToBlock
    {
        protected IPathEntity PathEntity;
        
        private int _delay;
        private int _dist;
        private Vector3 _prevPosition;
        private float _prevRotation;
        private int _ticks;

        public EntityAIMoveToBlock()
        {
        }

        public override bool ContinueExecuting()
        {
            return !Mob.PathNavigate.NoPath();
        }

        public override void ResetTask()
        {
            base.ResetTask();
            PathEntity = null;
        }

        public override bool ShouldExecute()
        {
            if (_delay > 0)
            {
                _delay--;
            }
            else
            {
                var radius = _dist;

                // y runs 0, 1, -1, so with the y - 1 below, the layers searched are one below the
                // mob's block, then its own level, then two below. Each layer is searched
                // completely before the next.
                for (var y = 0; y <= 1; y = y > 0 ? -y : 1 - y)
                {
                    // Rings grow outward from r = 0, so nearer blocks are tried first; a radius of
                    // 0 searches nothing.
                    for (var r = 0; r < radius; r++)
                    {
                        // x runs 0, 1, -1, 2, -2 … up to ±r. For inner x, z takes only r and -r,
                        // while at x = ±r it runs through every value, so each r visits just the
                        // ring of the square. For r = 1 the order is (0,1), (0,-1), (1,0), (1,1),
                        // (1,-1), (-1,0), (-1,1), (-1,-1).
                        for (var x = 0; x <= r; x = x > 0 ? -x : 1 - x)
                        {
                            for (var z = x < r && x > -r ? r : 0; z <= r; z = z > 0 ? -z : 1 - z)
                            {
                                Vector3i offset = Mob.Position3I + new Vector3i(x, y - 1, z);

                                if (ShouldMoveTo(offset))
                                {
                                    // The first accepted block wins. With the base ShouldMoveTo,
                                    // that is always the block directly under the mob.
                                    PathEntity = Mob.PathNavigate.GetPathToXYZ(offset.X, offset.Y, offset.Z, true);
                                    return true;
                                }
                            }
                        }
                    }
                }
            }

            return false;
        }

        public override void StartExecuting()
        {
            _delay = 100;
            Mob.PathNavigate.SetPath(PathEntity, Mob.Speed, false);

            _prevPosition = new Vector3(Mob.BoundingBox.Center.x, Mob.BoundingBox.MinY, Mob.BoundingBox.Center.z);
        }

        public override void UpdateTask()
        {
            var position = new Vector3(Mob.BoundingBox.Center.x, Mob.BoundingBox.MinY, Mob.BoundingBox.Center.z);

            ++_ticks;

            if (_ticks == 20)
            {
                _ticks = 0;

                var rotation = Mob.GetCurrentRotationY();

                // Less than 0.1 of turning and of movement over 20 updates counts as stuck.
                // Clearing the path makes ContinueExecuting return false.
                if (Mathf.Abs(rotation - _prevRotation) < 0.1f && _prevPosition.EqualToWithPrecision(position, 0.1f))
                {
                    Mob.PathNavigate.ClearPathEntity();
                }

                _prevPosition = position;
                _prevRotation = rotation;
            }
        }

        public virtual IEntityAIMoveToBlock Initialize(IMob mob, int distance)
        {
            base.Initialize(mob);
            _dist = distance;
            MutexBits = 5;
            return this;
        }

        protected virtual bool ShouldMoveTo(Vector3i position)
        {
            return true;
        }
    }
}
