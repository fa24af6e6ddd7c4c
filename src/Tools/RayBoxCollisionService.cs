/*
 * Finds which map block a ray, or a sphere swept along a ray, hits, and which face of that block
 * was hit. Intersection scans every cell in the axis-aligned range between the ray's start and end
 * cells and keeps the nearest box hit. Each box uses the size and collision offset from the block
 * set. Raycast and GetBlockSide build on Intersection: the hit point is compared with the box's
 * faces to pick a side, and that side's direction moves the block position to the adjacent cell.
 * IntersectionSphere instead steps along the ray and tests a cube of cells around each step
 * against a sphere.
 */
using Planet.Enums;
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Model.View;
using Planet.Service.Map;
using Planet.Service.Tools;
using Planet.Tools.Map;
using UnityEngine;

namespace Planet.Tools
{
    public class RayBoxCollisionService : IRayBoxCollisionService
    {
        private readonly IBlockSet _blockSet;
        private readonly IMap _map;
        private readonly float _interactionDistance;
        public RayBoxCollisionService(IMap map, IBlockSet blockSet, IToolsService toolsService)
        {
            _map = map;
            _blockSet = blockSet;
            // Set to 1.5 times the server's interaction distance; used by the overloads that take
            // no distance argument.
            _interactionDistance = toolsService.SetupProtocolSettings.InteractionDistance * 1.5f;
        }

        /// <summary>Raycast on one a several blocks.</summary>
        /// <param name="ray">The ray.</param>
        /// <param name="distance">The distance the ray travels.</param>
        /// <param name="lockY">Should we check only blocks on the same height as the ray</param>
        /// <param name="checkFluidCollision">Should we check fluid in the raycast ?</param>
        /// <returns>Where did the ray collided to</returns>
        public Couple<Vector3i?, Vector3?> Intersection(Ray ray, float distance, bool lockY = false, bool checkFluidCollision = false, System.Collections.Generic.HashSet<byte> ignoredBlocks = null)
        {
            // The per-axis swaps below let each loop run upward; lockY limits the scan to the
            // origin's layer. Example: origin (0.5, 0.5, 0.5), direction (1, 0, 0) and distance 3
            // scan x 0..3 at y 0 and z 0. Cost grows with the volume of this range.
            Vector3 vecFrom = ray.origin;
            Vector3 vecTo = ray.origin + ray.direction * distance;

            int xFrom = MathU.FloorToInt(vecFrom.x), yFrom = MathU.FloorToInt(vecFrom.y), zFrom = MathU.FloorToInt(vecFrom.z);
            int xTo = MathU.FloorToInt(vecTo.x), yTo = MathU.FloorToInt(vecTo.y), zTo = MathU.FloorToInt(vecTo.z);
            if (lockY)
            {
                yTo = yFrom;
            }

            if (xFrom > xTo)
            {
                int tmp = xFrom;
                xFrom = xTo;
                xTo = tmp;
            }

            if (yFrom > yTo)
            {
                int tmp = yFrom;
                yFrom = yTo;
                yTo = tmp;
            }

            if (zFrom > zTo)
            {
                int tmp = zFrom;
                zFrom = zTo;
                zTo = tmp;
            }

            float minDistance = distance;

	        Vector3i? collisionPos = null;


            for (int z = zFrom; z <= zTo; z++)
            {
                for (int y = yFrom; y <= yTo; y++)
                {
                    for (int x = xFrom; x <= xTo; x++)
                    {
                        BlockData blockData = _map.GetBlockData(x, y, z);
                        // A block is tested only if it is destroyable, or if fluid checking is on
                        // and it is a fluid with metadata 0; blocks with ignored ids are always
                        // skipped.
                        if ((!(checkFluidCollision && blockData.IsFluid && blockData.Metadata == 0) && !blockData.IsDestroyable) || (ignoredBlocks != null && ignoredBlocks.Contains(blockData.Id)))
                            continue;
                        
		                Vector3i currentPos = new Vector3i(x, y, z);
		                Vector3 size = GetBlockSize(blockData, currentPos);

		                // The box's minimum corner is the cell position plus the collision offset,
		                // and its centre adds half the size: a full block with zero offset at (2,
		                // 0, 0) is centred at (2.5, 0.5, 0.5).
		                float currentDistance = RayBoxIntersection(ray, (Vector3)currentPos + size * 0.5f + GetBlockCollisionCenterOffset(blockData, currentPos), size);

		                // minDistance starts at the full distance, so only hits strictly closer
		                // count. A miss returns float.MaxValue and is always rejected here.
		                if (currentDistance >= minDistance) 
			                continue;
		                
		                minDistance = currentDistance;
			            collisionPos = currentPos;
                    }
                }
            }

            // If no hit was closer, minDistance still equals distance and an empty pair is
            // returned; a hit at almost exactly the full distance is treated the same way.
            if (!MathU.Approximately(minDistance, distance))
            {
                return new Couple<Vector3i?, Vector3?>(collisionPos, ray.origin + ray.direction * minDistance);
            }
            return new Couple<Vector3i?, Vector3?>();
        }

        public Vector3? IntersectionSphere(Ray ray, float distance, float radius, bool checkFluidCollision = false, System.Collections.Generic.HashSet<byte> ignoredBlocks = null)
        {
            Vector3 vecFrom = ray.origin;
            Vector3 vecTo = ray.origin + ray.direction * distance;
            // floor(distance / radius) samples are taken at fractions k/rayDistance starting at
            // the origin, and the end point itself is never sampled. With distance 5 and radius 2
            // there are samples at 0 and 2.5. If distance < radius, no samples run and the end
            // point is returned.
            int rayDistance = (int)(distance / radius);
            // Starts one direction step behind the origin, so the first sample normally differs
            // from it and builds the area list.
            Vector3i prevPos = (Vector3i)(ray.origin - ray.direction);
            var areaToCheck = new System.Collections.Generic.List<Vector3i>();
            var radiusInt = (int)MathU.Ceil(radius);
            for (int k = 0; k < rayDistance; k++)
            {
                var currPos = vecFrom + (vecTo - vecFrom) * k / rayDistance;
                var currWorld = new Vector3i(MathU.RoundToInt(currPos.x), MathU.RoundToInt(currPos.y), MathU.RoundToInt(currPos.z));
                if (currWorld != prevPos)
                {
                    areaToCheck.Clear();
                    prevPos = currWorld;
                    // Rebuilt only when the rounded cell changes, as a cube of (2·ceil(radius)+1)³
                    // cells; a radius of 2 gives 125 cells.
                    for (var xx = -radiusInt; xx <= radiusInt; xx++)
                    {
                        for (var yy = -radiusInt; yy <= radiusInt; yy++)
                        {
                            for (var zz = -radiusInt; zz <= radiusInt; zz++)
                            {
                                var pos = currWorld + new Vector3i(xx, yy, zz);
                                areaToCheck.Add(pos);
                            }
                        }
                    }
                }

                foreach (var curr in areaToCheck)
                {
                    BlockData blockData = _map.GetBlockData(curr);
                    // Unlike Intersection, wood blocks are also tested, and fluids need no
                    // metadata check.
                    if ((!(checkFluidCollision && blockData.IsFluid) && !blockData.IsDestroyable && blockData.Id != BlockFactory.WoodId) || (ignoredBlocks != null && ignoredBlocks.Contains(blockData.Id)))
                        continue;
                    var sizeBlock = GetBlockSize(blockData, curr);
                    var blockPos = (Vector3)curr + sizeBlock * 0.5f + GetBlockCollisionCenterOffset(blockData, curr);
                    var box = new Bounds(blockPos, sizeBlock);
                    if (MathU.Intersects(currPos, radius, box))
                    {
                        // Returns the first overlapping box in list order, not necessarily the
                        // nearest one, pulled back along the ray by the radius.
                        return box.ClosestPoint(currPos) - ray.direction * radius;
                    }
                }
            }
            return ray.origin + ray.direction * distance;
        }

        // http://answers.unity3d.com/questions/861719/a-fast-intersection-test-for-ray-and-axis-aligned.html
        public float RayBoxIntersection(Ray ray, Vector3 center, Vector3 size)
        {
            var bounds = new Bounds(center, size);
            if (ray.direction == Vector3.zero)
                return 0;
            float distance;
            var hit = bounds.IntersectRay(ray, out distance);
            return hit ? distance : float.MaxValue;
        }

        /// <summary>Casts a ray from worlRay.origin and returns the first block intersected</summary>
        /// <param name="worldRay">Ray consisting of a origin and direction. The collision will be calculated from this ray.</param>
        /// <param name="inside">Should the ray be cast from the outside of the cube (in one of the six main directions) or if the ray should travel through the cuble</param>
        /// <param name="interactionDistance">The distance the ray can travel. Please use the distance setuped in the server and accessed in the toolsService.SetupProtocolSettings.InteractionDistance</param>
        /// <param name="checkFluidCollision">Should the ray travel if it collide with a fluid</param>
        /// <returns>The coordinate of the collided block.</returns>
        public Vector3i? Raycast(bool inside, Ray worldRay, float interactionDistance, bool checkFluidCollision = false, System.Collections.Generic.HashSet<byte> ignoredBlocks = null)
        {
            var res = Intersection(worldRay, interactionDistance, false, checkFluidCollision, ignoredBlocks);
            Vector3? intersectionPos = res.Second;
            Vector3i? blockPos = res.First;

            if (!intersectionPos.HasValue || !blockPos.HasValue)
            {
                return null;
            }

            Vector3i returnBlockPos = blockPos.Value;
            // When false, the result is the cell across the hit face, such as where a placed block
            // would go, and not the block that was hit.
            if (!inside)
            {
				CardinalDirections side = GetBlockSide(intersectionPos.Value, returnBlockPos);
				returnBlockPos += (Vector3i)side;
            }

            return returnBlockPos;
        }

        /// <summary>
        /// Uses the stored interaction distance and no fluid or ignore filtering; outBlockPos stays
        /// null when nothing was hit.
        /// </summary>
        public void Raycast(Ray worldRay, out Vector3i? blockPos, out Vector3i? outBlockPos, out Vector3? intersectionPos)
        {
            outBlockPos = null;
            var res = Intersection(worldRay, _interactionDistance);

            blockPos = res.First;
            intersectionPos = res.Second;

            if (!intersectionPos.HasValue || !blockPos.HasValue)
            {
                return;
            }

	        CardinalDirections side = GetBlockSide(intersectionPos.Value, blockPos.Value);
            outBlockPos = blockPos + (Vector3i)side;
        }

        public CardinalDirections GetBlockSide(Vector3 intersectionPos, Vector3i targetPos)
        {
            BlockData blockData = _map.GetBlockData(targetPos);
            Vector3 size = GetBlockSize(blockData, targetPos);
            Vector3 centerOffset = GetBlockCollisionCenterOffset(blockData, targetPos);
            
	        // Makes the position relative to the collision box's minimum corner, so each axis is
	        // compared against 0 and the box size.
	        Vector3 localPosition = intersectionPos - (Vector3)targetPos - centerOffset;
	        // We must round the Vector, because there's imprecision in the localPosition eg. 1.00000012f instead of 1f 
	        localPosition = RoundVec(localPosition, 4);
	        // Tests run x, then y, then z, with the far face before the near one, so on an edge or
	        // corner the x faces win. Example: block (2, 0, 0) with full size hit at (3.0, 0.4,
	        // 0.6) gives local (1, 0.4, 0.6), which is East. A point on no face returns None.
	        if (MathU.Approximately(localPosition.x, size.x))
	        {
		        return CardinalDirections.East;
	        }
	        if (MathU.Approximately(localPosition.x, 0))
	        {
		        return CardinalDirections.West;
	        }
	        if (MathU.Approximately(localPosition.y, size.y))
	        {
		        return CardinalDirections.Top;
	        }
	        if (MathU.Approximately(localPosition.y, 0))
	        {
		        return CardinalDirections.Bottom;
	        }
	        if (MathU.Approximately(localPosition.z, size.z))
	        {
		        return CardinalDirections.North;
	        }
	        if (MathU.Approximately(localPosition.z, 0))
	        {
		        return CardinalDirections.South;
	        }
            
	        return CardinalDirections.None;
        }

        public CardinalDirections GetBlockSide(Ray worldRay)
        {
            return GetBlockSide(worldRay, _interactionDistance);
        }

        public CardinalDirections GetBlockSide(Ray worldRay, float interactionDistance)
        {
            // Intersection runs here and again inside Raycast; the block position is converted
            // with Unity2MapPosition before the face test.
            var intersectionPos = Intersection(worldRay, interactionDistance).Second;
            var blockPos = Raycast(true, worldRay, interactionDistance);

            if (!blockPos.HasValue || !intersectionPos.HasValue)
            {
                return CardinalDirections.None;
            }
            blockPos = Vector3i.Unity2MapPosition((Vector3)blockPos.GetValueOrDefault());
            return GetBlockSide(intersectionPos.Value, blockPos.Value);
        }

        private Vector3 GetBlockCollisionCenterOffset(BlockData blockData, Vector3i position)
        {
            Model.Map.Block.Block block = _blockSet[blockData.Id];
            // A block id with no entry in the block set gets a zero offset.
            return block != null ? block.GetCollisionOffset(blockData.Metadata, _map, position) : Vector3.zero;
        }

        private Vector3 GetBlockSize(BlockData blockData, Vector3i position)
        {
            Model.Map.Block.Block block = _blockSet[blockData.Id];
            // A block id with no entry gets a zero size, which makes its box a point at the cell
            // corner.
            return block != null ? block.GetSize(blockData.Metadata, _map, position) : Vector3.zero;
        }
        
        /// <summary>
        /// Rounding to 4 decimal places turns 1.00000012 into 1, so the face comparisons above
        /// match exactly.
        /// </summary>
        private static Vector3 RoundVec(Vector3 vec, int digits)
        {
            vec.x = (float)System.Math.Round(vec.x, digits);
            vec.y = (float)System.Math.Round(vec.y, digits);
            vec.z = (float)System.Math.Round(vec.z, digits);
            return vec;
        }
    }
}
