/*
 * Defines a cactus column inset 1/16 from each side of its cell, with a fixed face mask and vertex
 * count. Placement and neighbour changes share one survival rule: the block at Y - 1 must be sand
 * or cactus, and the four horizontal neighbours must be transparent.
 */
using UnityEngine;

using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.Map;
using Planet.Model.Map.Block.Builder;
using Planet.Model.Map.Block.Material;
using Planet.Service.Map;
using Planet.Tools.Map;

namespace Planet.Model.Map.Block.Data
{
    public class CactusBlock : Block
    {
        /// <summary>
        /// Used on x and z. With the 0.875 width from GetSize this gives 0.0625 + 0.875 + 0.0625 =
        /// 1, which centres the column.
        /// </summary>
        private const float Offset = 0.0625f;
        private Rect _textureSide;
        private Rect _textureTop;

        public CactusBlock(byte id) : base(id, BlockMaterial.Cactus)
        {
        }

        public override void InitBuilder(IBlockBuilderFactory blockBuilderFactory)
        {
            BlockBuilder = blockBuilderFactory.CreateCactusBuilder();
            Vertices = BlockBuilder.Vertices;
        }

        public override Vector3 GetSize(byte metaData)
        {
            return new Vector3(0.875f, 1, 0.875f);
        }

        public override Vector3 GetOffset(byte metaData)
        {
            return new Vector3(Offset, 0, Offset);
        }

        public override void RegisterTexture(IAtlasResources atlasResources)
        {
            _textureSide = atlasResources.GetBlockTextureRect(TexturesName.CactusSide);
            _textureTop = atlasResources.GetBlockTextureRect(TexturesName.CactusTop);
        }

        public override Rect GetFace(CubeFace face, CardinalDirections dir = CardinalDirections.North, byte metaData = 0)
        {
            return face == CubeFace.Top || face == CubeFace.Bottom ? _textureTop : _textureSide;
        }

        /// <summary>
        /// Bits 0-3 and 5 (47) are forced on before the base test. Bit 5 is then cleared (223), and
        /// the vertex count is set to a fixed 20, replacing the base's count.
        /// </summary>
        public override byte GetVisibleFaces(BlockData blockData, Vector3i worldPos, IMap map, out int vertexCount, byte initResult = 0)
        {
            var result = (byte)(initResult | 47);
            result = base.GetVisibleFaces(blockData, worldPos, map, out vertexCount, result);
            result &= 223;
            vertexCount = 20;
            return result;
        }

        /// <summary>
        /// Ignores changes from below. From above, an empty cell at position breaks the block at
        /// position + direction. From any other side, an opaque material at position breaks it.
        /// </summary>
        public override void OnNeighborBlockChange(IBlocksProcessService blockProcessService, IMap map, Vector3i position, Vector3i direction)
        {
            if (direction == Vector3i.Down)
            {
                return;
            }

            if (direction == Vector3i.Up && map.GetBlock(position.X, position.Y, position.Z) == null ||
                direction != Vector3i.Up && !map.GetBlockMaterial(position.X, position.Y, position.Z).IsTransparent)
            {
                BreakBlock(map, blockProcessService, position+direction);
            }
        }

        /// <summary>
        /// The new cactus would go into hitPosition shifted by the hit side, so CanBlockStay checks
        /// that cell.
        /// </summary>
        public override bool CanBePlaced(IMap map, CardinalDirections side, Vector3i hitPosition)
        {
            return base.CanBePlaced(map, side, hitPosition) && CanBlockStay(map, hitPosition + (Vector3i)side);
        }

        /// <summary>
        /// Fails on an empty cell below or any block other than sand or the same Id, then needs all
        /// four horizontal neighbours to have transparent material.
        /// </summary>
        private bool CanBlockStay(IMap map, Vector3i position)
        {
            var aboveBlock = map.GetBlock(position.X, position.Y - 1, position.Z);
            if (aboveBlock == null || (aboveBlock.Id != BlockFactory.SandId && aboveBlock.Id != Id))
            {
                return false;
            }

            return map.GetBlockMaterial(position.X - 1, position.Y, position.Z).IsTransparent && map.GetBlockMaterial(position.X + 1, position.Y, position.Z).IsTransparent &&
                   map.GetBlockMaterial(position.X, position.Y, position.Z - 1).IsTransparent && map.GetBlockMaterial(position.X, position.Y, position.Z + 1).IsTransparent;
        }
    }
}
