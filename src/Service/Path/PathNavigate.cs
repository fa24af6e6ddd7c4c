using Planet.Model.Map;
using Planet.Model.Singleplayer.Entity;
using UnityEngine;

namespace Planet.Service.Path
{
    /// <summary>
    /// Walks a mob along a path: finds paths with a PathFinder built from the door, water and
    /// swimming rules, skips the points the mob has reached and hands the next one to the mob's
    /// move helper each update. A mob that makes no headway for a while drops its path.
    /// </summary>
    public class PathNavigate : IPathNavigate
    {
        /// <summary>
        /// Every this many updates the mob must have moved StuckDistanceSqr, or the path is dropped.
        /// </summary>
        private const int StuckCheckTicks = 100;

        /// <summary>
        /// 1.5 blocks, squared.
        /// </summary>
        private const float StuckDistanceSqr = 2.25f;

        private readonly IMob _mob;
        private readonly IMap _map;
        private readonly float _searchRange;

        private IPathEntity _currentPath;
        private int _totalTicks;
        private int _ticksAtLastPositionCheck;
        private Vector3 _lastPositionCheck;

        public PathNavigate(IMob mob, IMap map, float searchRange)
        {
            _mob = mob;
            _map = map;
            _searchRange = searchRange;
            CanPassOpenWoodenDoors = true;
        }

        public IPathEntity CurrentPath
        {
            get { return _currentPath; }
        }

        public float Speed { get; set; }

        public bool IsAvoidSun { get; set; }

        public bool CanPassOpenWoodenDoors { get; set; }

        public bool CanPassClosedWoodenDoors { get; set; }

        public bool AvoidsWater { get; set; }

        public bool CanSwim { get; set; }

        /// <summary>
        /// A path is only looked for while the mob stands on the ground or, if it swims, floats
        /// in a liquid.
        /// </summary>
        private bool CanNavigate
        {
            get { return _mob.IsGrounded || CanSwim && (_mob.IsInWater || _mob.IsInLava); }
        }

        /// <summary>
        /// With ignore set, the path is looked for even while the mob cannot navigate, as a mob in
        /// the air needs.
        /// </summary>
        public IPathEntity GetPathToXYZ(float x, float y, float z, bool ignore = false)
        {
            if (!ignore && !CanNavigate)
            {
                return null;
            }

            return CreatePathFinder().CreateEntityPathTo(_mob, Mathf.FloorToInt(x), (int)y, Mathf.FloorToInt(z), _searchRange);
        }

        public bool TryMoveToXYZ(float x, float y, float z, float speed, bool ignoreSunFear = false, bool ignoreOnGround = false)
        {
            return SetPath(GetPathToXYZ(x, y, z, ignoreOnGround), speed, ignoreSunFear);
        }

        public IPathEntity GetPathToEntityLiving(ISingleplayerEntity livingEntity)
        {
            if (!CanNavigate)
            {
                return null;
            }

            return CreatePathFinder().CreateEntityPathTo(_mob, livingEntity, _searchRange);
        }

        public bool TryMoveToEntityLiving(ISingleplayerEntity livingEntity, float speed)
        {
            return SetPath(GetPathToEntityLiving(livingEntity), speed);
        }

        /// <summary>
        /// The same path as the current one keeps the current one and its progress. A mob that
        /// avoids the sun has the path cut before its first sunlit point, unless ignoreSunFear.
        /// </summary>
        public bool SetPath(IPathEntity pathEntity, float speed, bool ignoreSunFear = false)
        {
            if (pathEntity == null)
            {
                _currentPath = null;
                return false;
            }

            if (!pathEntity.IsSamePath(_currentPath))
            {
                _currentPath = pathEntity;
            }

            if (IsAvoidSun && !ignoreSunFear)
            {
                RemoveSunnyPath();
            }

            if (_currentPath.PathLength == 0)
            {
                return false;
            }

            Speed = speed;
            _ticksAtLastPositionCheck = _totalTicks;
            _lastPositionCheck = _mob.Position;
            return true;
        }

        public void OnUpdateNavigation()
        {
            _totalTicks++;
            if (NoPath())
            {
                return;
            }

            if (CanNavigate)
            {
                FollowPath();
            }

            if (NoPath())
            {
                return;
            }

            _mob.MoveHelper.SetMoveTo(_currentPath.GetPosition(_mob), Speed);
        }

        public bool NoPath()
        {
            return _currentPath == null || _currentPath.IsFinished;
        }

        public void ClearPathEntity()
        {
            _currentPath = null;
        }

        /// <summary>
        /// Moves the cursor past every point the mob already stands on: within half its width
        /// (at least half a block) across and a block up or down.
        /// </summary>
        private void FollowPath()
        {
            Vector3 position = _mob.Position;
            float reach = Mathf.Max(_mob.Width * 0.5f, 0.5f);
            float reachSqr = reach * reach;

            for (int i = _currentPath.CurrentPathIndex; i < _currentPath.PathLength; i++)
            {
                Vector3 point = _currentPath.GetVectorFromIndex(_mob, i);
                float dx = point.x - position.x;
                float dz = point.z - position.z;
                if (dx * dx + dz * dz < reachSqr && Mathf.Abs(point.y - position.y) < 1f)
                {
                    _currentPath.CurrentPathIndex = i + 1;
                }
            }

            if (_totalTicks - _ticksAtLastPositionCheck > StuckCheckTicks)
            {
                if ((position - _lastPositionCheck).sqrMagnitude < StuckDistanceSqr)
                {
                    ClearPathEntity();
                }

                _ticksAtLastPositionCheck = _totalTicks;
                _lastPositionCheck = position;
            }
        }

        /// <summary>
        /// A mob standing in the sun keeps its whole path, so it can get out of it.
        /// </summary>
        private void RemoveSunnyPath()
        {
            Vector3 position = _mob.Position;
            if (_map.CanBlockSeeTheSky(Mathf.FloorToInt(position.x), Mathf.FloorToInt(position.y), Mathf.FloorToInt(position.z)))
            {
                return;
            }

            for (int i = 0; i < _currentPath.PathLength; i++)
            {
                IPathPoint point = _currentPath.GetPathPointFromIndex(i);
                if (_map.CanBlockSeeTheSky(point.X, point.Y, point.Z))
                {
                    _currentPath.PathLength = i;
                    return;
                }
            }
        }

        private PathFinder CreatePathFinder()
        {
            return new PathFinder(_map, CanPassClosedWoodenDoors, CanPassOpenWoodenDoors, AvoidsWater, CanSwim);
        }
    }
}
