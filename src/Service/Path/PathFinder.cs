/*
 * Builds paths on a block grid from an entity's feet cell to a target cell. The target is reached
 * by following Previous links back to the start. Every request clears and reuses the shared _path
 * and _pointMap, so one instance serves a single request at a time. OpenPoint hands out one
 * PathPoint per cell for the current request. GetCollideBlockType classifies the cells an entity's
 * box would cover, and GetSafePoint and FindPathOptions use those codes to choose walkable
 * neighbours, stepping up a block or dropping down a limited height.
 */
using Planet.Model.Entity;
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Model.Map.Block.Material;
using Planet.Model.Singleplayer.Entity;
using UnityEngine;

namespace Planet.Service.Path
{
    public class PathFinder: IPathFinder
    {
        #region Fields

        private readonly IMap _map;
        private readonly bool _isWoddenDoorAllowed;
        private readonly bool _isMovementBlockAllowed;
        private readonly bool _canEntityDrown;
        /// <summary>
        /// Not readonly: a request that starts in water clears it temporarily and then restores it.
        /// </summary>
        private bool _isPathingInWater;

        private readonly Path _path = new Path();

        /// <summary>
        /// Points keyed by PathPoint.MakeHash, so the same coordinates give the same instance
        /// within one request.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<int, PathPoint> _pointMap = new System.Collections.Generic.Dictionary<int, PathPoint>();

        /// <summary>
        /// Shared buffer that FindPathOptions fills with up to four neighbour candidates; the
        /// return value says how many entries are valid.
        /// </summary>
        private readonly PathPoint[] _pathOptions = new PathPoint[32];
        
        #endregion

        public PathFinder(IMap map, bool isWoddenDoorAllowed, bool isMovementlockAllowed, bool isPathingInWater, bool canEntityDrown)
        {
            _map = map;
            _isWoddenDoorAllowed = isWoddenDoorAllowed;
            _isMovementBlockAllowed = isMovementlockAllowed;
            _isPathingInWater = isPathingInWater;
            _canEntityDrown = canEntityDrown;
        }

        public IPathEntity CreateEntityPathTo(ISingleplayerEntity fromEntity, ISingleplayerEntity toEntity, float minDistance)
        {
            // Aims at the target entity's horizontal position and the bottom of its bounding box.
            return CreateEntityPathTo(fromEntity, toEntity.Position.x, toEntity.BoundingBox.MinY, toEntity.Position.z, minDistance);
        }
        
        public IPathEntity CreateEntityPathTo(ISingleplayerEntity entity, int x, int y, int z, float maxDistance)
		{
			// Adds 0.5 to target the centre of the block at (x, y, z).
			return CreateEntityPathTo(entity, x + 0.5f, y + 0.5f, z + 0.5f, maxDistance);
		}

        private IPathEntity CreateEntityPathTo(ISingleplayerEntity entity, float x, float y, float z, float maxDistance)
        {
            _path.ClearPath();
            _pointMap.Clear();
            var pathingInWater = _isPathingInWater;
            // Adding 0.5 before flooring puts the start at the cell nearest the entity's feet,
            // e.g. MinY 63.6 gives cell 64.
            int startY = MathU.FloorToInt(entity.BoundingBox.MinY + 0.5f);
            if (_canEntityDrown && entity.IsInWater)
            {
                // For an entity that can drown and is in water, the start Y climbs from its feet
                // while the block there has id 8 or 9.
                startY = (int)entity.BoundingBox.MinY;
                int blockId = _map.GetBlock(MathU.FloorToInt(entity.Position.x), startY, MathU.FloorToInt(entity.Position.z)).Id;
                while (blockId == 8 || blockId == 9)
                {
                    startY += 1;
                    blockId = _map.GetBlockData(MathU.FloorToInt(entity.Position.x), startY, MathU.FloorToInt(entity.Position.z)).Id;
                }
                pathingInWater = _isPathingInWater;
                // The current setting is saved first, then water handling is turned off for this
                // request only; it is restored after the path is built.
                _isPathingInWater = false;
            }

            var point = OpenPoint(MathU.FloorToInt(entity.BoundingBox.MinX), startY, MathU.FloorToInt(entity.BoundingBox.MinZ));
            // The target cell is shifted by half the entity's width, e.g. x 10.5 with width 0.6
            // gives floor(10.2) = 10.
            var target = OpenPoint(MathU.FloorToInt(x - entity.Width * 0.5f), MathU.FloorToInt(y), MathU.FloorToInt(z - entity.Width * 0.5f));
            // Not a waypoint: the cell size of the entity's box, e.g. width 0.6 and height 1.8
            // give 1 × 2 × 1 cells.
            var xYZ = new PathPoint(MathU.FloorToInt(entity.Width + 1f), MathU.FloorToInt(entity.Height + 1f), MathU.FloorToInt(entity.Width + 1f));
            IPathEntity result = AddToPath(entity, point, target, xYZ, maxDistance);
            _isPathingInWater = pathingInWater;

            return result;
        }
        
        /// <summary>
        /// Seeds the start with zero travelled distance and its squared distance to the end as both
        /// estimates. It then resets the path to hold only the start and builds the result from the
        /// end point's Previous chain.
        /// </summary>
        private IPathEntity AddToPath(IEntity entity, PathPoint start, PathPoint end, PathPoint unused, float maxDistance)
		{
			start.TotalPathDistance = 0f;
			start.DistanceToNext = start.SqrDistanceTo(end);
			start.DistanceToTarget = start.DistanceToNext;
			_path.ClearPath();
			_path.AddPoint(start);
            return CreateEntityPath(start, end);
		}
        
        private int FindPathOptions(ISingleplayerEntity entity, PathPoint currentPoint, PathPoint pathPoint1, PathPoint targetPoint, float maxDistance)
		{
			// Collects the four horizontal neighbours that are usable, not marked IsFirst and
			// closer to the target than maxDistance. It returns how many were written to
			// _pathOptions.
			int num = 0;
			byte b = 0;
			// A step-up height of 1 is allowed only when the cell above the current point is
			// clear.
			if (GetCollideBlockType(entity, currentPoint.X, currentPoint.Y + 1, currentPoint.Z, pathPoint1) == 1)
			{
				b = 1;
			}
			var safePoint = GetSafePoint(entity, currentPoint.X, currentPoint.Y, currentPoint.Z + 1, pathPoint1, b);
			var safePoint2 = GetSafePoint(entity, currentPoint.X - 1, currentPoint.Y, currentPoint.Z, pathPoint1, b);
			var safePoint3 = GetSafePoint(entity, currentPoint.X + 1, currentPoint.Y, currentPoint.Z, pathPoint1, b);
			var safePoint4 = GetSafePoint(entity, currentPoint.X, currentPoint.Y, currentPoint.Z - 1, pathPoint1, b);
			// Squared once so it can be compared with SqrDistanceTo without a square root.
			maxDistance *= maxDistance;
			if (safePoint != null && !safePoint.IsFirst && safePoint.SqrDistanceTo(targetPoint) < maxDistance)
			{
				_pathOptions[num++] = safePoint;
			}
			if (safePoint2 != null && !safePoint2.IsFirst && safePoint2.SqrDistanceTo(targetPoint) < maxDistance)
			{
				_pathOptions[num++] = safePoint2;
			}
			if (safePoint3 != null && !safePoint3.IsFirst && safePoint3.SqrDistanceTo(targetPoint) < maxDistance)
			{
				_pathOptions[num++] = safePoint3;
			}
			if (safePoint4 != null && !safePoint4.IsFirst && safePoint4.SqrDistanceTo(targetPoint) < maxDistance)
			{
				_pathOptions[num++] = safePoint4;
			}
            return num;
		}
        
        /// <summary>
        /// Returns the point an entity would actually stand on when moving to (x, y, z), or null
        /// when no safe point exists. It tries the cell itself, then a cell raised by distance,
        /// then falls straight down.
        /// </summary>
        private PathPoint GetSafePoint(ISingleplayerEntity entity, int x, int y, int z, PathPoint pathPoint, int distance)
		{
			PathPoint result = null;
			int collideBlockType = GetCollideBlockType(entity, x, y, z, pathPoint);
			// Code 2 is returned at once, with no downward search.
			if (collideBlockType == 2)
			{
				return OpenPoint(x, y, z);
			}
			if (collideBlockType == 1)
			{
				result = OpenPoint(x, y, z);
			}
			// The raised cell is tried only when the cell itself is unusable and its code is
			// neither -3 nor -4.
			if (result == null && distance > 0 && collideBlockType != -3 && collideBlockType != -4 && GetCollideBlockType(entity, x, y + distance, z, pathPoint) == 1)
			{
				result = OpenPoint(x, y + distance, z);
				y += distance;
			}
			if (result != null)
			{
				int num = 0;
				int num2 = 0;
				// Moves down while the cell below is clear (code 1). If the drop runs past
				// entity.SafeDistance cells, or meets code -1 while water handling is on, the
				// result is null.
				while (y > 0)
				{
					num2 = GetCollideBlockType(entity, x, y - 1, z, pathPoint);
					if (_isPathingInWater && num2 == -1)
					{
						return null;
					}
					if (num2 != 1)
					{
						break;
					}
					if (num++ >= entity.SafeDistance)
					{
						return null;
					}
					y--;
					if (y > 0)
					{
						result = OpenPoint(x, y, z);
					}
				}
				// Landing on code -2 also yields null.
				if (num2 == -2)
				{
					return null;
				}
			}
            return result;
		}
        
        private PathPoint OpenPoint(int x, int y, int z)
		{
			// Returns the existing point for these coordinates in this request, or creates and
			// registers one.
			int key = PathPoint.MakeHash(x, y, z);
			PathPoint pathPoint;
			_pointMap.TryGetValue(key, out pathPoint);
			if (pathPoint == null)
			{
				pathPoint = new PathPoint(x, y, z);
				_pointMap.Add(key, pathPoint);
			}
			return pathPoint;
		}

        public int GetCollideBlockType(ISingleplayerEntity entity, int x, int y, int z, PathPoint pathPoint)
        {
            return GetCollideBlockType(entity, x, y, z, pathPoint, _isPathingInWater, _isMovementBlockAllowed, _isWoddenDoorAllowed);
        }

        /// <summary>
        /// Scans every cell in the box starting at (x, y, z) with the size held in pathPoint.
        /// Returns 0 when blocked, -1 on ids 8 or 9 with pathingInWater, -2 on a Lava-material
        /// obstacle when the entity is not in lava, 2 if ids 8 or 9 were passed through, and 1
        /// otherwise.
        /// </summary>
        public int GetCollideBlockType(ISingleplayerEntity entity, int x, int y, int z, PathPoint pathPoint, bool pathingInWater, bool movementBlockAllowed, bool woddenDoorAllowed)
        {
            bool onFire = false;
            for (int i = x; i < x + pathPoint.X; i++)
            {
                for (int j = y; j < y + pathPoint.Y; j++)
                {
                    for (int k = z; k < z + pathPoint.Z; k++)
                    {
                        BlockData blockData = _map.GetBlockData(i, j, k);
                        int num = blockData.Id;
                        // Id 0 and below count as empty and are skipped.
                        if (num > 0)
                        {
                            if (num != 8 && num != 9)
                            {
                                if (!woddenDoorAllowed)
                                {
                                    // Id 64 blocks at once unless metadata bit 4 is set, when
                                    // woddenDoorAllowed is false.
                                    if (num == 64 && (blockData.Metadata & 4) != 4)
                                    {
                                        return 0;
                                    }
                                }
                            }
                            else
                            {
                                if (pathingInWater)
                                {
                                    return -1;
                                }
                                // Ids 8 and 9 are not blocking here; they only switch the final
                                // result from 1 to 2.
                                onFire = true;
                            }
                            if (blockData.IsObstacle)
                            {
                                // An id-64 block with metadata bit 4 set is let through only when
                                // movement blocks are allowed; any other obstacle goes on to the
                                // material check.
                                if (!movementBlockAllowed || (num == 64 && (blockData.Metadata & 4) != 4 || num != 64))
                                {
                                    BlockMaterial blockMaterial = _map.GetBlock(blockData.Id).Material;
                                    if (blockMaterial != BlockMaterial.Lava)
                                    {
                                        return 0;
                                    }
                                    if (!entity.IsInLava)
                                    {
                                        return -2;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return onFire ? 2 : 1;
        }

        /// <summary>
        /// Counts the Previous chain from end, then fills the array back to front so the earliest
        /// point sits at index 0. For example, end with one predecessor P gives [P, end].
        /// </summary>
        private PathEntity CreateEntityPath(PathPoint start, PathPoint end)
		{
			int num = 1;
            PathPoint pathPoint = end;
            while (pathPoint.Previous != null)
			{
				num++;

                pathPoint = pathPoint.Previous;
			}
            PathPoint[] arrayOfPathPoint = new PathPoint[num];
            pathPoint = end;
			num--;
			arrayOfPathPoint[num] = end;
			while (pathPoint.Previous != null)
			{
                pathPoint = pathPoint.Previous;
				num--;
				arrayOfPathPoint[num] = pathPoint;
			}
            return new PathEntity(arrayOfPathPoint); 
		}
	}
}
