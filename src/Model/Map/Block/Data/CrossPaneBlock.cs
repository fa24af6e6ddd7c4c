/*
 * Describes a thin pane block that joins its four horizontal neighbours and derives its collision
 * boxes, selection outline and visible faces from which of them it joins. Each query builds a
 * CrossPaneNeighbor from CheckNeighborBlock on the Forward, Back, Left and Right cells, then
 * branches on NeighborsCount and on which flags are set. Nothing is cached, so every call reflects
 * the current map. Collision uses one or two thin boxes built from the private size and offset
 * tables, while the outline uses GetSize with the public GetCollisionOffset or GetCursorOffset.
 * InitBuilder has to run before GetVisibleFaces, which loops over Vertices.
 */
using System.Collections.Generic;
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.Map.Block.Builder;
using Planet.Model.Map.Block.Material;
using Planet.Service.Map;
using Planet.Tools.Map;
using UnityEngine;

namespace Planet.Model.Map.Block.Data
{
    public abstract class CrossPaneBlock : Block
    {
        #region public fields

        /// <summary>
        /// Pane thickness in block units; the centre strip runs from 0.4375 to 0.5625, which is
        /// 0.125 wide around 0.5, and the arm lengths of 0.5625 below reach from one edge across
        /// that strip.
        /// </summary>
        public const float ThicknessBlock = 0.125f;

        #endregion

        #region ctor

        protected CrossPaneBlock(byte id, BlockMaterial material) : base(id, material)
        {
            // Panes are not solid, so CheckNeighborBlock connects one pane to another only through
            // its same-Id test.
            IsCube = false;
            IsSolid = false;
        }

        #endregion

        #region public methods

        /// <summary>
        /// point to BlockRenderer creating block renderer
        /// </summary>
        public override void InitBuilder(IBlockBuilderFactory blockBuilderFactory)
        {
            // Vertices comes from the builder, and GetVisibleFaces counts faces over its length,
            // so this must run before any face query.
            BlockBuilder = blockBuilderFactory.CreateCrossPaneBuilder();
            Vertices = BlockBuilder.Vertices;
        }

        public override bool AddCollisionBoxesToList(IMap map, int x, int y, int z, BlockData blockData, AABB entityAABB,
            List<AABB> collisionList)
        {
            bool flag = false;

            Vector3i pos = new Vector3i(x, y, z);
            // Two boxes is the default, one per crossing arm; the check below drops to one when a
            // single half arm or one straight pane covers the shape.
            int numCollisionBoxes = 2;

            // Check neighbors
            CrossPaneNeighbor neighbor = new CrossPaneNeighbor
            (
                CheckNeighborBlock(map, pos + Vector3i.Forward),
                CheckNeighborBlock(map, pos + Vector3i.Back),
                CheckNeighborBlock(map, pos + Vector3i.Left),
                CheckNeighborBlock(map, pos + Vector3i.Right)
            );

            // Example: a lone west neighbour, or west plus east, is covered by one box, while a
            // corner such as north plus east still needs two, one per arm.
            if (neighbor.NeighborsCount == 1 || (neighbor.NeighborsCount == 2 &&
                                                 ((neighbor.IsWest && neighbor.IsEast) ||
                                                  (neighbor.IsNorth && neighbor.IsSouth))))
            {
                numCollisionBoxes = 1;
            }

            // Create boxes collider
            for (int i = 0; i < numCollisionBoxes; ++i)
            {
                // Each part index is passed to both the private size and offset tables, so both
                // tables must agree on what part 0 and part 1 mean for every neighbour count.
                var aabb = GetCollisionBoundingBox(x, y, z, i, neighbor);
                // A box counts only if it overlaps the entity and the block data marks an
                // obstacle; the pooled AABB is fetched either way.
                if (aabb != null && entityAABB.IntersectWith(aabb) && blockData.IsObstacle)
                {
                    flag = true;
                    // With a null list the method is a yes/no query and stops at the first hit;
                    // with a list it collects every overlapping box and returns whether any was
                    // found.
                    if (collisionList != null)
                    {
                        collisionList.Add(aabb);
                    }
                    else
                    {
                        return true;
                    }
                }
            }

            return flag;
        }

        /// <summary>
        /// Turns one part's offset and size, both in block-local units, into an AABB from the pool,
        /// with the min corner at origin plus offset and the max corner at origin plus offset plus
        /// size.
        /// </summary>
        private AABB GetCollisionBoundingBox(int x, int y, int z, int part, CrossPaneNeighbor neighbor)
        {
            var offset = GetCollisionOffset(part, neighbor);
            var size = GetCollisionSize(part, neighbor);
            var end = size + offset;

            return AABB.AABBPool.GetAABB(x + offset.x, y + offset.y, z + offset.z, x + end.x, y + end.y, z + end.z);
        }

        /// <summary>
        /// Width, height and depth of one collision part, always full height 1; each branch pairs
        /// with the same branch in the private GetCollisionOffset.
        /// </summary>
        private Vector3 GetCollisionSize(int part, CrossPaneNeighbor neighbor)
        {
            switch (neighbor.NeighborsCount)
            {
                case 1:
                    if (neighbor.IsNorth || neighbor.IsSouth)
                    {
                        // Half arm along z, 0.5625 long so it overlaps the centre strip; with a
                        // north neighbour the matching offset gives z from 0.4375 to 1.0.
                        return new Vector3(ThicknessBlock, 1f, 0.5625f);
                    }

                    if (neighbor.IsWest || neighbor.IsEast)
                    {
                        return new Vector3(0.5625f, 1f, ThicknessBlock);
                    }


                    break;
                case 2:
                    // North and South are 0/1 flags, so a sum of 2 means both are set, and a
                    // straight run uses one full-length pane.
                    if (neighbor.North + neighbor.South == 2)
                    {
                        return new Vector3(ThicknessBlock, 1f, 1f);
                    }

                    if (neighbor.West + neighbor.East == 2)
                    {
                        return new Vector3(1f, 1f, ThicknessBlock);
                    }

                    // Corner: part 0 is the x arm and part 1 the z arm, each 0.5625 long.
                    switch (part)
                    {
                        case 0:
                            return new Vector3(0.5625f, 1f, ThicknessBlock);
                        case 1:
                            return new Vector3(ThicknessBlock, 1f, 0.5625f);
                    }

                    break;
                case 3:
                    // Three neighbours: one part spans the full axis whose two ends are both
                    // connected, the other is a half arm toward the odd neighbour; missing north
                    // or south means west and east are both set, so part 0 runs the full x width.
                    switch (part)
                    {
                        case 0:
                            if (!neighbor.IsNorth || !neighbor.IsSouth)
                            {
                                return new Vector3(1f, 1f, ThicknessBlock);
                            }

                            if (!neighbor.IsWest || !neighbor.IsEast)
                            {
                                return new Vector3(0.5625f, 1f, ThicknessBlock);
                            }

                            break;
                        case 1:
                            if (!neighbor.IsNorth || !neighbor.IsSouth)
                            {
                                return new Vector3(ThicknessBlock, 1f, 0.5625f);
                            }

                            if (!neighbor.IsWest || !neighbor.IsEast)
                            {
                                return new Vector3(ThicknessBlock, 1f, 1f);
                            }

                            break;
                    }

                    break;
                // No neighbours is built like four, as a full cross of two panes.
                case 0:
                case 4:
                    switch (part)
                    {
                        case 0:
                            return new Vector3(1f, 1f, ThicknessBlock);
                        case 1:
                            return new Vector3(ThicknessBlock, 1f, 1f);
                    }

                    break;
            }

            // Unit size returned only when no branch above matched.
            return Vector3.one;
        }

        #endregion

        /// <summary>
        /// Min corner of the whole outline, paired with GetSize so that offset plus size is the
        /// covered region; example, north and west connected: size (0.5, 1, 0.5) with offset (0, 0,
        /// 0.5) covers x 0..0.5 and z 0.5..1.
        /// </summary>
        public override Vector3 GetCollisionOffset(byte metaData, IMap map, Vector3i position)
        {
            var neighbor = new CrossPaneNeighbor
            (
                CheckNeighborBlock(map, position + Vector3i.Forward),
                CheckNeighborBlock(map, position + Vector3i.Back),
                CheckNeighborBlock(map, position + Vector3i.Left),
                CheckNeighborBlock(map, position + Vector3i.Right)
            );
            switch (neighbor.NeighborsCount)
            {
                case 1:
                    if (neighbor.IsNorth)
                    {
                        return new Vector3(0.4375f, 0f, 0.5f);
                    }

                    if (neighbor.IsSouth)
                    {
                        return new Vector3(0.4375f, 0f, 0f);
                    }

                    if (neighbor.IsWest)
                    {
                        return new Vector3(0f, 0f, 0.4375f);
                    }

                    if (neighbor.IsEast)
                    {
                        return new Vector3(0.5f, 0f, 0.4375f);
                    }

                    break;
                case 2:
                    if (neighbor.North + neighbor.South == 2)
                    {
                        return new Vector3(0.4375f, 0f, 0f);
                    }

                    if (neighbor.West + neighbor.East == 2)
                    {
                        return new Vector3(0f, 0f, 0.4375f);
                    }

                    if (neighbor.North + neighbor.West == 2)
                    {
                        return new Vector3(0f, 0f, 0.5f);
                    }

                    if (neighbor.West + neighbor.South == 2)
                    {
                        return new Vector3(0f, 0f, 0f);
                    }

                    if (neighbor.South + neighbor.East == 2)
                    {
                        return new Vector3(0.5f, 0f, 0f);
                    }

                    if (neighbor.East + neighbor.North == 2)
                    {
                        return new Vector3(0.5f, 0f, 0.5f);
                    }

                    break;
                // Only a missing south or west needs a shift; with north or east missing, the zero
                // offset already puts the half-size box against the south or west edge.
                case 3:
                    if (!neighbor.IsSouth)
                    {
                        return new Vector3(0f, 0f, 0.5f);
                    }

                    if (!neighbor.IsWest)
                    {
                        return new Vector3(0.5f, 0f, 0f);
                    }

                    break;
            }

            // Zero for no neighbours or all four, where GetSize spans the whole block.
            return Vector3.zero;
        }

        /// <summary>
        /// Min corner of one collision part in block-local units; its branches mirror
        /// GetCollisionSize so that offset plus size stays inside the block.
        /// </summary>
        private Vector3 GetCollisionOffset(int part, CrossPaneNeighbor neighbor)
        {
            switch (neighbor.NeighborsCount)
            {
                case 1:
                    // A single arm starts at the centre strip (0.4375) when it runs toward north
                    // or east, and at 0 when it runs toward south or west.
                    if (neighbor.IsNorth)
                    {
                        return new Vector3(0.4375f, 0f, 0.4375f);
                    }

                    if (neighbor.IsSouth)
                    {
                        return new Vector3(0.4375f, 0f, 0f);
                    }

                    if (neighbor.IsWest)
                    {
                        return new Vector3(0f, 0f, 0.4375f);
                    }

                    if (neighbor.IsEast)
                    {
                        return new Vector3(0.4375f, 0f, 0.4375f);
                    }


                    break;
                case 2:
                    if (neighbor.North + neighbor.South == 2)
                    {
                        return new Vector3(0.4375f, 0f, 0f);
                    }

                    if (neighbor.West + neighbor.East == 2)
                    {
                        return new Vector3(0f, 0f, 0.4375f);
                    }

                    // Corner: part 0, the x arm, starts at x 0 when west is set and at 0.4375 when
                    // east is set; part 1, the z arm, starts at z 0.4375 when north is set and at
                    // 0 when south is set.
                    switch (part)
                    {
                        case 0:
                            if (neighbor.North + neighbor.West == 2 || neighbor.West + neighbor.South == 2)
                            {
                                return new Vector3(0f, 0f, 0.4375f);
                            }

                            if (neighbor.South + neighbor.East == 2 || neighbor.East + neighbor.North == 2)
                            {
                                return new Vector3(0.4375f, 0f, 0.4375f);
                            }

                            break;
                        case 1:
                            if (neighbor.North + neighbor.West == 2 || neighbor.North + neighbor.East == 2)
                            {
                                return new Vector3(0.4375f, 0f, 0.4375f);
                            }

                            if (neighbor.West + neighbor.South == 2 || neighbor.South + neighbor.East == 2)
                            {
                                return new Vector3(0.4375f, 0f, 0f);
                            }

                            break;
                    }

                    break;
                case 3:
                    switch (part)
                    {
                        case 0:
                            // With north and south both set, the half x arm starts at 0.4375 when
                            // East is 1 and at 0 when East is 0, so the flag itself picks the
                            // side.
                            return !neighbor.IsNorth || !neighbor.IsSouth
                                ? new Vector3(0f, 0f, 0.4375f)
                                : new Vector3(0.4375f * neighbor.East, 0f, 0.4375f);
                        case 1:
                            // Same pattern on z: with west and east both set, North being 1 or 0
                            // places the half arm at z 0.4375 or 0.
                            return !neighbor.IsWest || !neighbor.IsEast
                                ? new Vector3(0.4375f, 0f, 0f)
                                : new Vector3(0.4375f, 0f, 0.4375f * neighbor.North);
                    }

                    break;
                case 0:
                case 4:
                    switch (part)
                    {
                        case 0:
                            return new Vector3(0f, 0f, 0.4375f);
                        case 1:
                            return new Vector3(0.4375f, 0f, 0f);
                    }

                    break;
            }

            return Vector3.zero;
        }

        /// <summary>
        /// Shifts the outline centre toward connected sides using half of GetSize; example, east
        /// only: size x 0.5, half 0.25, shift 1 * (0.5 - 0.25) = 0.25, while west and east together
        /// cancel to 0.
        /// </summary>
        public override Vector3 GetCursorOffset(byte metaData, IMap map, Vector3i position)
        {
            var neighbor = new CrossPaneNeighbor
            (
                CheckNeighborBlock(map, position + Vector3i.Forward),
                CheckNeighborBlock(map, position + Vector3i.Back),
                CheckNeighborBlock(map, position + Vector3i.Left),
                CheckNeighborBlock(map, position + Vector3i.Right)
            );
            var size = GetSize(metaData, map, position) * 0.5f;

            return new Vector3(
                neighbor.East * (0.5f - size.x) + neighbor.West * (size.x - 0.5f),
                0f,
                neighbor.North * (0.5f - size.z) + neighbor.South * (size.z - 0.5f)
            );
        }

        /// <summary>
        /// Each horizontal axis gets 0.5 per connected side on that axis, never thinner than
        /// ThicknessBlock; example, west plus east gives (1, 1, 0.125).
        /// </summary>
        public override Vector3 GetSize(byte metaData, IMap map, Vector3i position)
        {
            var neighbor = new CrossPaneNeighbor
            (
                CheckNeighborBlock(map, position + Vector3i.Forward),
                CheckNeighborBlock(map, position + Vector3i.Back),
                CheckNeighborBlock(map, position + Vector3i.Left),
                CheckNeighborBlock(map, position + Vector3i.Right)
            );

            if (neighbor.NeighborsCount == 0)
            {
                return Vector3.one;
            }

            var size = new Vector3(
                MathU.Max(neighbor.West * 0.5f + neighbor.East * 0.5f, ThicknessBlock),
                1f,
                MathU.Max(neighbor.North * 0.5f + neighbor.South * 0.5f, ThicknessBlock)
            );
            return size;
        }

        /// <summary>
        /// Outline size padded by the inherited DefaultCursorSize.
        /// </summary>
        public override Vector3 GetCursorSize(byte metaData, IMap map, Vector3i position)
        {
            return GetSize(metaData, map, position) + DefaultCursorSize;
        }

        /// <summary>
        /// Returns 1 for a connecting neighbour and 0 otherwise, as a byte so callers can add and
        /// multiply the flags; a null block never connects, while solid blocks and blocks with this
        /// Id do.
        /// </summary>
        public byte CheckNeighborBlock(IMap map, Vector3i position)
        {
            var neighborBlock = map.GetBlock(position.X, position.Y, position.Z);

            return (byte) ((neighborBlock != null && (neighborBlock.IsSolid || neighborBlock.Id == Id)) ? 1 : 0);
        }

        /// <summary>
        /// calculate face avalible for block placement
        /// </summary>
        /// <param name="blockData"> </param>
        /// <param name="worldPos"> position in world</param>
        /// <param name="map"> current map</param>
        /// <param name="vertexCount">return vertex for all avalible faces</param>
        /// <param name="initResult">default faces (like cross)</param>
        public override byte GetVisibleFaces(BlockData blockData, Vector3i worldPos, IMap map, out int vertexCount,
            byte initResult = 0)
        {
            // Starts with all six face bits set and 4 vertices per face, then clears the bits of
            // hidden faces.
            byte visibleFaces = 0;
            visibleFaces |= 1;
            visibleFaces |= 2;
            visibleFaces |= 4;
            visibleFaces |= 8;
            visibleFaces |= 16;
            visibleFaces |= 32;
            vertexCount = 4 * 6;
            // Above and below are tested for transparency of their block data, unlike the sideways
            // neighbours, which go through CheckNeighborBlock.
            var neighborPos = worldPos + Vector3i.Down;
            var neighbor = map.GetBlockData(neighborPos.X, neighborPos.Y, neighborPos.Z);

            var neighbors = new CrossPaneNeighbor
            (
                CheckNeighborBlock(map, worldPos + Vector3i.Forward),
                CheckNeighborBlock(map, worldPos + Vector3i.Back),
                CheckNeighborBlock(map, worldPos + Vector3i.Left),
                CheckNeighborBlock(map, worldPos + Vector3i.Right));

            // An opaque block below clears bits 16 and 32; one above clears bits 4 and 8.
            if (!neighbor.IsTransparent)
            {
                visibleFaces &= 239;
                visibleFaces &= 223;
            }


            neighborPos = worldPos + Vector3i.Up;
            neighbor = map.GetBlockData(neighborPos.X, neighborPos.Y, neighborPos.Z);
            if (!neighbor.IsTransparent)
            {
                visibleFaces &= 251;
                visibleFaces &= 247;
            }

            // A straight east-west pane, or a single east or west arm, clears bits 2, 8 and 32;
            // the north-south case clears bits 1, 4 and 16, and other shapes keep those faces.
            if ((neighbors.NeighborsCount == 1 && (neighbors.IsWest || neighbors.IsEast)) ||
                (neighbors.NeighborsCount == 2 && neighbors.IsWest && neighbors.IsEast))
            {
                visibleFaces &= 253;
                visibleFaces &= 247;
                visibleFaces &= 223;
            }
            else if ((neighbors.NeighborsCount == 1 && (neighbors.IsNorth || neighbors.IsSouth)) ||
                     (neighbors.NeighborsCount == 2 && neighbors.IsNorth && neighbors.IsSouth))
            {
                visibleFaces &= 254;
                visibleFaces &= 251;
                visibleFaces &= 239;
            }

            // Subtracts 4 vertices for each index below Vertices.Length whose bit is clear;
            // example, with six vertex entries, an east-west run with transparent blocks above and
            // below keeps 24 - 3 * 4 = 12.
            for (int side = 0; side < Vertices.Length; side++)
            {
                if ((visibleFaces & (1 << side)) == 0)
                {
                    vertexCount -= 4;
                }
            }

            // A single neighbour adds 4 vertices back after the count.
            if (neighbors.NeighborsCount == 1)
            {
                vertexCount += 4;
            }
            return visibleFaces;
        }


        /// <summary>
        /// Base version returns default(Rect); the neighbour layout is passed so that an override
        /// can pick a rect per face.
        /// </summary>
        public virtual Rect GetTexture(CubeFace face, CrossPaneNeighbor neighbor)
        {
            return default(Rect);
        }
    }
}
