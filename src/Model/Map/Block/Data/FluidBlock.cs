/*
 * Shared base for fluids: not solid, light opacity 2, no collision box, and a face test that hides
 * faces between fluids of the same kind.
 */
using Planet.Model.Map.Block.Material;
using Planet.Enums;
using Planet.Tools.Map;

namespace Planet.Model.Map.Block.Data
{
    public abstract class FluidBlock : Block
    {
        protected FluidBlock(byte id, BlockMaterial blockMaterial)
            : base(id, blockMaterial)
        {
            LightOpacity = 2;
            IsSolid = false;
        }

        public override byte GetVisibleFaces(BlockData blockData, Vector3i worldPos, IMap map, out int vertexCount, byte initResult = 0)
        {
            // Bits already set in initResult count as visible and cost 4 vertices each without a
            // neighbour check. Otherwise a face shows against air, or against a
            // transparent-texture block that is neither this id nor the same fluid family. Id 255
            // sets only the border bit.
            vertexCount = 0;

            byte visibleFaces = initResult;
            var localPos = Chunk.ToLocalPosition(worldPos);
            var chunkPos = Chunk.ToChunkPosition(worldPos);
            var targetChunk = map.GetChunk(chunkPos);

            for (int i = 0; i < Vector3i.Directions.Length; i++)
            {
                var faceMask = (byte)(1 << i);
                if ((visibleFaces & faceMask) == faceMask)
                {
                    vertexCount += 4;
                    continue;
                }

                BlockData directBlockData;
                var localDirectionPos = localPos + Vector3i.Directions[i];
                if (localDirectionPos.X >= 0 && localDirectionPos.X < 16 && localDirectionPos.Y >= 0 && localDirectionPos.Y < Chunk.SIZE_Y && localDirectionPos.Z >= 0 && localDirectionPos.Z < 16)
                {
                    directBlockData = targetChunk.GetBlockData(localDirectionPos.X, localDirectionPos.Y, localDirectionPos.Z);
                }
                else
                {
                    var nearWorldPos = worldPos + Vector3i.Directions[i];
                    directBlockData = map.GetBlockData(nearWorldPos.X, nearWorldPos.Y, nearWorldPos.Z);
                }

                if (directBlockData.Id == 255)
                {
                    visibleFaces |= ChunkRenderer.FACE_MASK_BORDER;
                    continue;
                }

                if (directBlockData.Id == 0 || directBlockData.IsTransparentTexture && directBlockData.Id != blockData.Id && !IsTheSameFluid(directBlockData.Id))
                {
                    visibleFaces |= faceMask;
                    vertexCount += 4;
                }
            }

            return visibleFaces;
        }

        public override AABB GetCollisionBoundingBox(BlockData blockData, int x, int y, int z, IMap map)
        {
            // Returning null gives fluids no collision box.
            return null;
        }

        protected bool IsTheSameFluid(byte nearBlockId)
        {
            // Water and still water count as one fluid, and so do lava and still lava. Any other
            // id returns false, as does every id when this block is none of the four.
            switch (Id)
            {
                case BlockFactory.WaterId:
                case BlockFactory.StillWaterId:
                    return nearBlockId == BlockFactory.WaterId || nearBlockId == BlockFactory.StillWaterId;
                case BlockFactory.StillLavaId:
                case BlockFactory.LavaId:
                    return nearBlockId == BlockFactory.StillLavaId || nearBlockId == BlockFactory.LavaId;
            }

            return false;
        }
    }
}
