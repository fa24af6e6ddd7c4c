/*
 * Describes a small flower: a fixed 0.3 × 0.45 × 0.3 box centred in its cell (offset 0.35 on x and
 * z) that reacts only to changes reported from above.
 */
using Planet.Enums;
using Planet.Tools.Map;
using Planet.Model.Map.Block.Material;
using UnityEngine;

namespace Planet.Model.Map.Block.Data
{
    public class FlowerBlock : PlantBlock
    {
        static readonly Vector3 Size     = new Vector3(0.3f, 0.45f, 0.3f);
        static readonly Vector3 HalfSize = Size / 2f;

        public FlowerBlock(byte id)
            : base(id, BlockMaterial.Plants)
        {
        }

        public override Vector3 GetSize(byte metaData)
        {
            return Size;
        }

        public override Vector3 GetOffset(byte metaData)
        {
            return new Vector3(0.5f - HalfSize.x, 0f, 0.5f - HalfSize.z);
        }

        public override void OnNeighborBlockChange(Service.Map.IBlocksProcessService blockProcessService, IMap map, Vector3i position, Vector3i direction)
        {
            // Other directions are ignored. For Up, when no block is found at position, the block
            // at position + Up is broken.
            if (direction != Vector3i.Up)
            {
                return;
            }

            if (map.GetBlock(position.X, position.Y, position.Z) == null)
            {
                BreakBlock(map, blockProcessService, position + Vector3i.Up);
            }
        }
    }
}
