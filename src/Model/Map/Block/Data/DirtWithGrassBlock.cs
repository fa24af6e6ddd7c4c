/*
 * Dirt with a grass top whose side texture switches to a snowy one when metadata is 1, and which
 * sets that metadata from whatever sits on top of it. OnNeighborBlockChange performs the update,
 * and GetFace reads the result.
 */
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.Map.Block.Material;
using Planet.Service.Map;
using Planet.Tools.Map;
using UnityEngine;

namespace Planet.Model.Map.Block.Data
{
    public class DirtWithGrassBlock : Block
    {
        #region ctor

        public DirtWithGrassBlock(byte id) : base(id, BlockMaterial.Grass)
        {
        }

        #endregion

        public override Rect GetFace(CubeFace face, CardinalDirections dir = CardinalDirections.North, byte metaData = 0)
        {
            if (face == CubeFace.Top)
            {
                return _grassTop;
            }

            if (face == CubeFace.Bottom)
            {
                return _grassBottom;
            }

            // Only the sides depend on metadata; the top and bottom ignore it.
            return metaData == 1
                ? _snowSide
                : _grassSide;
        }

        private Rect _snowSide;
        private Rect _grassSide;
        private Rect _grassTop;
        private Rect _grassBottom;

        public override bool IsValidMetadata(short metadata)
        {
            // Matches GetFace, which only tells apart metadata 1 and everything else.
            return metadata <= 1;
        }

        public override void RegisterTexture(IAtlasResources atlasResources)
        {
            _snowSide = atlasResources.GetBlockTextureRect("snow_grass_side");
            _grassSide = atlasResources.GetBlockTextureRect("grass_side");
            _grassTop = atlasResources.GetBlockTextureRect("grass_top");
            _grassBottom = atlasResources.GetBlockTextureRect("dirt");
        }

        public override void OnNeighborBlockChange(IBlocksProcessService blockProcessService, IMap map,
            Vector3i position, Vector3i direction)
        {
            // Only a change reported with direction Down is handled; the data read and written
            // below is at the cell under position.
            if (direction != Vector3i.Down)
            {
                return;
            }

            var block = map.GetBlock(position.X, position.Y, position.Z);
            var blockData = map.GetBlockData(position + Vector3i.Down);
            // The value is 1 when the block at position is snow or crafted snow, and 0 otherwise,
            // including when no block is there.
            byte metadata = (block != null && (block.Material == BlockMaterial.Snow ||
                                              block.Material == BlockMaterial.CraftedSnow))
                ? (byte) 1
                : (byte) 0;

            // Writes only when the value differs, and keeps the existing id of the cell below.
            if (metadata != blockData.Metadata)
            {
                blockProcessService.PutBlockData(blockData.Id, metadata, position + Vector3i.Down, false, true);
            }
        }
    }
}
