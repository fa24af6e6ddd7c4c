/*
 * Layered snow plate whose height grows in steps of one eighth as metadata goes from 0 to 7.
 * Placing a plate next to an existing one gives it one layer more, capped at 7. Placement needs a
 * non-transparent cube below, or a full plate of this id. The drawn size, collision size, side
 * textures and face visibility all read the same metadata. When a change is reported with
 * direction Up and the cell at the given position is empty, the block above that position is
 * broken.
 */
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.Map.Block.Builder;
using Planet.Model.Map.Block.Material;
using Planet.Service.Map;
using Planet.Tools;
using Planet.Tools.Map;
using UnityEngine;

#pragma warning disable 660,661

namespace Planet.Model.Map.Block.Data
{
    public class SnowPlateBlock : Block
    {
        /// <summary>
        /// Height of one layer; metadata m is drawn (m + 1) × 0.125 tall, minus BuildOffset.
        /// </summary>
        private const float MinHeight = 0.125f;
        /// <summary>
        /// Lifts the mesh off the block below and trims the same amount from its top.
        /// </summary>
        private const float BuildOffset = 0.001f;
        private UnityEngine.Rect _texture;

        public SnowPlateBlock(byte id, BlockMaterial material)
            : base(id, material)
        {
            IconLocalYScale = MinHeight;
            IsSolid = false;
        }

        public override void InitBuilder(IBlockBuilderFactory blockBuilderFactory)
        {
            BlockBuilder = blockBuilderFactory.CreateSnowPlateBuilder();
            // Vertices come from the metadata-0 size, the thinnest plate.
            Vertices = Builder.BlockBuilder.Bounds2Vertices(GetSize(0));
        }

        public override Vector3 GetCollisionSize(byte metaData, IMap map, Vector3i position)
        {
            // Collision is one layer shorter than the drawn plate: metadata 0 collides with zero
            // height and metadata 7 with 0.875.
            return new Vector3(1f, MinHeight * metaData, 1f);
        }

        public override Vector3 GetSize(byte metaData)
        {
            // E.g. metadata 3 gives 3 × 0.125 + 0.125 − 0.001 = 0.499.
            return new Vector3(1f, MinHeight * metaData + MinHeight - BuildOffset, 1f);
        }

        public override UnityEngine.Vector3 GetOffset(byte metaData)
        {
            return Vector3.up * BuildOffset;
        }

        #region BlockPlacing

        public override BlockMetadata GetMetadata(CardinalDirections direction, IMap map, Vector3i cursorPos)
        {
            var metadata = new BlockMetadata();
            // The cell next to the clicked block on the clicked side. If it already holds this
            // block, the new metadata is one more layer, so 7 stays 7; otherwise it stays 0.
            var xyz = cursorPos + (Vector3i)direction;
            BlockData block;
            block = map.GetBlockData(xyz);

            if (block.Id == Id)
            {
                metadata.DataLo = (byte)Mathf.Min(block.Metadata + 1, 7);
            }

            return metadata;
        }

        public override bool IsPlacedRelativePlayer()
        {
            return false;
        }

        public override bool CanBePlaced(IMap map, CardinalDirections side, Vector3i hitPosition)
        {
            var positionBelow = hitPosition + (Vector3i)side + Vector3i.Down;
            BlockData blockDataBelow;
            blockDataBelow = map.GetBlockData(positionBelow);

            // Looks up the block type from the id below; a null result rejects placement.
            var blockBelow = map.GetBlock(blockDataBelow.Id);
            // not placeable on
            var metadataBelow = blockDataBelow.Metadata;
            // Rejected when the block below is missing or not a cube, or has id 44. A transparent
            // block below is also rejected unless it is this plate at metadata 7.
            if (blockBelow == null || !blockBelow.IsCube || blockBelow.IsTransparent
                && (blockBelow.Id != Id || metadataBelow != 7)
                || blockBelow.Id == 44)
                return false;

            return base.CanBePlaced(map, side, hitPosition);
        }

        #endregion

        public override byte GetVisibleFaces(BlockData blockData, Vector3i worldPos, IMap map, out int vertexCount,
            byte initResult = 0)
        {
            // Faces already set in initResult are kept and skipped, and they add nothing to
            // vertexCount.
            var visibleFaces = initResult;
            var localPos = Chunk.ToLocalPosition(worldPos);
            var chunkPos = Chunk.ToChunkPosition(worldPos);
            var chunk = map.GetChunk(chunkPos);

            vertexCount = 0;
            for (var d = 0; d < 6; d++)
            {
                var dirFlag = (byte)(1 << d);

                if ((visibleFaces & dirFlag) == dirFlag) // skip already initialized faces!
                {
                    continue;
                }

                BlockData neiData;
                var neiPos = localPos + Vector3i.Directions[d];

                // A neighbour inside the chunk bounds is read from the chunk directly; any other
                // goes through the map.
                if (neiPos.X >= 0 && neiPos.X < 16 && neiPos.Y >= 0 && neiPos.Y < Chunk.SIZE_Y
                    && neiPos.Z >= 0 && neiPos.Z < 16)
                {
                    neiData = chunk.GetBlockData((int)neiPos.X, (int)neiPos.Y, (int)neiPos.Z);
                }
                else
                {
                    var neiWorldPos = worldPos + Vector3i.Directions[d];
                    neiData = map.GetBlockData((int)neiWorldPos.X, (int)neiWorldPos.Y, (int)neiWorldPos.Z);
                }

                // A neighbour with id 255 never exposes a face.
                if (neiData.Id == 255)
                {
                    continue;
                }

                // A face shows next to air, or next to a different block with a transparent
                // texture. Direction 4 shows whenever this plate is not full (metadata 7). A face
                // also shows toward a plate of this id with fewer layers.
                if (neiData.Id == 0 || neiData.IsTransparentTexture && neiData.Id != blockData.Id ||
                    d == 4 && blockData.Metadata != 7 ||
                    neiData.Id == Id && neiData.Metadata < blockData.Metadata)
                {
                    visibleFaces |= dirFlag;
                    vertexCount += 4;
                }
            }

            return visibleFaces;
        }

        public override void RegisterTexture(IAtlasResources atlasResources)
        {
            _texture = atlasResources.GetBlockTextureRect(TextureName);
        }

        public override Rect GetFace(CubeFace face, CardinalDirections dir = CardinalDirections.North,
            byte metaData = 0)
        {
            // Top, bottom and the full plate use the whole texture. Side faces of thinner plates
            // are cut to the drawn height; metadata 1 scales the texture height by 0.249.
            if (face == CubeFace.Top || face == CubeFace.Bottom || metaData == 7)
            {
                return _texture;
            }

            var size = GetSize(metaData);
            return _texture.Scale(1, size.y);
        }

        public override void OnNeighborBlockChange(IBlocksProcessService blockProcessService, IMap map,
            Vector3i position, Vector3i direction)
        {
            // Only changes reported with direction Up are handled.
            if (direction != Vector3i.Up)
            {
                return;
            }

            if (map.GetBlock(position.X, position.Y, position.Z) == null)
            {
                // remove
                BreakBlock(map, blockProcessService, position + Vector3i.Up);
            }
        }
    }
}
