/*
 * Base for half-height slab blocks: one unit wide and deep and half a unit tall, not solid,
 * transparent and blocking no light. Subclasses supply the names through BlockStepNames.
 * GetVisibleFaces checks the six neighbours. It reads a neighbour from the slab's own chunk when
 * it falls inside that chunk and through the map otherwise. A face is marked visible, with four
 * vertices, when the neighbour leaves it exposed.
 */
using Planet.Model.Map.Block.Builder;
using Planet.Model.Map.Block.Material;
using Planet.Tools;
using Planet.Tools.Map;
using UnityEngine;

#pragma warning disable 660,661

namespace Planet.Model.Map.Block.Data
{
    public abstract class SlabBlock : Block
    {
        /// <summary>
        /// Every metadata returns this one size.
        /// </summary>
        private readonly Vector3 _size = new Vector3(1f, 0.5f, 1f);

        protected SlabBlock(byte id, BlockMaterial material)
            : base(id, material)
        {
            IsSolid = false;
            IsTransparent = true;
            IsTransparentTexture = IsTransparent;
            IconLocalYScale = 0.5f;
            LightOpacity = 0;
        }

        protected abstract string[] BlockStepNames { get; }

        public override void InitBuilder(IBlockBuilderFactory blockBuilderFactory)
        {
            base.InitBuilder(blockBuilderFactory);
            // Assigned after the base call, so these half-height vertices are the ones left in
            // place.
            Vertices = Builder.BlockBuilder.Bounds2Vertices(GetSize(0));
        }

        public override string GetName(byte metaData = 0)
        {
            // Out-of-range metadata falls back to the first name.
            if (metaData >= BlockStepNames.Length)
            {
                metaData = 0;
            }

            return BlockStepNames[metaData];
        }

        public override Vector3 GetSize(byte metaData)
        {
            return _size;
        }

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

                // A neighbour inside the 16-wide chunk and its height is read from the chunk
                // directly; any other goes through the map.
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

                // A neighbour with id 255 leaves the face hidden.
                if (neiData.Id == 255)
                {
                    continue;
                }

                // A face shows next to air (id 0) or next to a different block with a transparent
                // texture. Direction 4 also shows when this block's id is listed in
                // IsPartlyTransparent, and direction 5 when the neighbour's id is.
                if (neiData.Id == 0 || neiData.IsTransparentTexture && neiData.Id != blockData.Id
                    || d == 4 && IsPartlyTransparent(Id)
                    || d == 5 && IsPartlyTransparent(neiData.Id))
                {
                    visibleFaces |= dirFlag;
                    vertexCount += 4;
                }
            }

            return visibleFaces;
        }

        private static bool IsPartlyTransparent(byte blockId)
        {
            return blockId == 44 ||
                   blockId == 182 ||
                   blockId == 126;
        }
    }
}
