/*
 * Shrinks the inherited flower footprint to 0.8 by 0.8, centred in the cell, and limits where the
 * block may be placed by checking the block underneath, the target cell and the clicked cell.
 */
using Planet.Enums;
using Planet.Model.Map.Block;
using Planet.Model.Map.Block.Material;
using Planet.Service.Map;
using Planet.Tools.Map;
using UnityEngine;

namespace Planet.Model.Map.Block.Data
{
    public class DeadBushBlock : FlowerBlock
    {
        public DeadBushBlock(byte id) : base(id)
        {
        }

        private static readonly Vector3 Size = new Vector3(0.8f, 1f, 0.8f);
        private static readonly Vector3 HalfSize = Size / 2f;

        public override Vector3 GetSize(byte metaData)
        {
            return Size;
        }

        public override Vector3 GetOffset(byte metaData)
        {
            // Centres the footprint: 0.5 - 0.4 = 0.1 on both x and z; HalfSize.x serves both axes
            // because Size is square.
            return new Vector3(0.5f - HalfSize.x, 0f, 0.5f - HalfSize.x);
        }

        public override bool CanBePlaced(IMap map, CardinalDirections side, Vector3i hitPosition)
        {
            // The cell below the target, which is the cell beside the hit face, must hold a block
            // with id 12, 172 or 3.
            var pos = hitPosition + (Vector3i) side + Vector3i.Down;
            var block = map.GetBlock(pos.X, pos.Y, pos.Z);
            if (block == null || (block.Id != 12 && block.Id != 172 && block.Id != 3))
            {
                return false;
            }

            pos += Vector3i.Up;
            var blockMaterial = map.GetBlockMaterial(pos.X, pos.Y, pos.Z);
            var data = map.GetBlockData(pos);

            // Water or lava with non-zero metadata in the target cell stops placement.
            if ((blockMaterial == BlockMaterial.Water || blockMaterial == BlockMaterial.Lava) &&
                data.Metadata != 0)
            {
                return false;
            }

            block = map.GetBlock(pos.X, pos.Y, pos.Z);
            // This data is read at the hit cell, not the target, so the last two checks concern
            // the block that was clicked.
            data = map.GetBlockData(hitPosition.X, hitPosition.Y, hitPosition.Z);
            var isSpawnChunk = map.GetChunk(Chunk.ToChunkPosition(pos)).IsSpawnChunk;

            return (block == null || block.Material.Replaceable)
                   && !isSpawnChunk
                   && !data.IsCrossBlock
                   && data.Id != 118;
        }
    }
}
