/*
 * Gives a block a horizontal facing stored as metadata value 2 to 5, and uses that facing both to
 * rotate face lookups and to decide which neighbours hide its faces. GetMetadata writes the value
 * on placement and GetDirection reads it back. GetVisibleFaces passes each face through
 * TransformFace and then inspects the neighbour in that rotated direction.
 */
using System;
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.Map.Block.Builder;
using Planet.Model.Map.Block.Material;
using Planet.Tools.Map;

namespace Planet.Model.Map.Block.Data
{
    public class DirectionalBlock : Block
    {
        #region internal fields

        /// <summary>
        /// Metadata codes for the four facings; GetMetadata writes these values and GetDirection
        /// reads them back.
        /// </summary>
        protected const int North = 2;
        protected const int South = 3;
        protected const int West = 4;
        protected const int East = 5;

        public const CardinalDirections DefaultDirection = CardinalDirections.North;

        #endregion

        #region ctor

        public DirectionalBlock(byte id, BlockMaterial material) : base(id, material)
        {
        }

        #endregion

        public override void InitBuilder(IBlockBuilderFactory blockBuilderFactory)
        {
            BlockBuilder = blockBuilderFactory.CreateDirectionalBlockBuilder();
            Vertices = BlockBuilder.Vertices;
        }

        /// <summary>
        /// Rows are chosen by the local face's enum value and columns by the direction's;
        /// TransformFace never indexes the table for Top, Bottom or direction value 0.
        /// </summary>
        private static readonly CubeFace[][] ConvertRotation =
        {
            new[] {CubeFace.Front, CubeFace.Back, CubeFace.Right, CubeFace.Left, CubeFace.Top, CubeFace.Bottom},
            new[] {CubeFace.Back, CubeFace.Front, CubeFace.Left, CubeFace.Right, CubeFace.Bottom, CubeFace.Top},
            new[] {CubeFace.Right, CubeFace.Left, CubeFace.Back, CubeFace.Front, CubeFace.Right, CubeFace.Right},
            new[] {CubeFace.Left, CubeFace.Right, CubeFace.Front, CubeFace.Back, CubeFace.Left, CubeFace.Left}
        };

        public override CardinalDirections GetDirection(int direction)
        {
            switch (direction)
            {
                case North:
                    return CardinalDirections.North;
                case South:
                    return CardinalDirections.South;
                case West:
                    return CardinalDirections.West;
                case East:
                    return CardinalDirections.East;
                default:
                    // Any other metadata, including 0 and 1, falls back to North.
                    return DefaultDirection;
            }
        }

        /// <summary>
        /// Calculates rotation for block face, with player direction
        /// </summary>
        public override CubeFace TransformFace(CubeFace localFace, CardinalDirections dir)
        {
            if (localFace == CubeFace.Top || localFace == CubeFace.Bottom || (int) dir == 0)
            {
                return localFace;
            }

            return ConvertRotation[(int) localFace][(int) dir];
        }

        /// <summary>
        /// Define metadata, when block placed by player
        /// </summary>
        /// <param name="direction"> player direction </param>
        /// <param name="map"> current map </param>
        /// <param name="cursorPos"> position of user cursor</param>
        public override BlockMetadata GetMetadata(CardinalDirections direction, IMap map, Vector3i cursorPos)
        {
            var metadata = new BlockMetadata();
            // A block placed relative to the player faces back toward them, so the player's
            // direction is reversed first.
            if (IsPlacedRelativePlayer())
            {
                direction = direction.Inverse();
            }

            // A direction outside these four cases leaves DataLo at its default.
            switch (direction)
            {
                case CardinalDirections.West:
                    metadata.DataLo = 4;
                    break;
                case CardinalDirections.East:
                    metadata.DataLo = 5;
                    break;
                case CardinalDirections.North:
                    metadata.DataLo = 2;
                    break;
                case CardinalDirections.South:
                    metadata.DataLo = 3;
                    break;
            }

            return metadata;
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
            // Bits already set in initResult count as visible without a neighbour check.
            byte visibleFaces = initResult;
            var localPos = Chunk.ToLocalPosition(worldPos);
            var chunkPos = Chunk.ToChunkPosition(worldPos);
            var chunk = map.GetChunk(chunkPos);
            var dir = GetDirection(blockData.Metadata);
            vertexCount = 0;

            var faces = Enum.GetValues(typeof(CubeFace));
            for (int i = 0; i < faces.Length; i++)
            {
                // Face i maps to bit 1 << i, following CubeFace enum order.
                var face = (byte) (1 << i);

                if ((visibleFaces & face) == face)
                {
                    vertexCount += 4;
                    continue;
                }

                var nextBlockData = new BlockData();
                var cubeFace = faces.GetValue(i);
                var newFace = TransformFace((CubeFace) cubeFace, dir);
                var neighborLocalPos = localPos + Vector3i.Directions[(int) newFace];

                // Neighbours inside the 16 x SIZE_Y x 16 chunk are read straight from it;
                // neighbours across a chunk border are read through the map.
                if (neighborLocalPos.X >= 0 &&
                    neighborLocalPos.X < 16 &&
                    neighborLocalPos.Y >= 0 &&
                    neighborLocalPos.Y < Chunk.SIZE_Y &&
                    neighborLocalPos.Z >= 0 &&
                    neighborLocalPos.Z < 16)
                {
                    nextBlockData = chunk.GetBlockData(neighborLocalPos.X, neighborLocalPos.Y,
                        neighborLocalPos.Z);
                }
                else
                {
                    var nextWorldPos = worldPos + Vector3i.Directions[(int) newFace];
                    nextBlockData = map.GetBlockData(nextWorldPos.X, nextWorldPos.Y, nextWorldPos.Z);
                }

                // Id 255 sets bit 128 but adds no vertices; id 0, or a transparent-texture
                // neighbour, shows the face, except against a block with the same id and metadata,
                // so that identical neighbours hide the faces between them.
                if (nextBlockData.Id == 255)
                {
                    visibleFaces |= 128;
                }
                else if (nextBlockData.Id == 0 ||
                         (nextBlockData.IsTransparentTexture && (nextBlockData.Id != blockData.Id ||
                                                                 nextBlockData.Metadata != blockData.Metadata)))
                {
                    visibleFaces |= face;
                    vertexCount += 4;
                }
            }

            return visibleFaces;
        }
    }
}
