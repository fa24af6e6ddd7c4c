/*
 * Models a cake eaten one slice at a time: each activation raises metadata by one, which shrinks
 * the width, shifts the offset and rescales the textures. The cake can only be placed on a top
 * side. It is removed without an event when its support goes or its count reaches 7.
 */
using UnityEngine;

using Planet.Enums;
using Planet.Model.Map;
using Planet.Model.Map.Block.Builder;
using Planet.Model.Map.Block.Material;
using Planet.Service.Map;
using Planet.Tools;
using Planet.Tools.Map;

namespace Planet.Model.Map.Block.Data
{
    public class CakeBlock : Block
    {
        /// <summary>
        /// Each slice is 1/8 of the width; the default offset insets the cake by 1/16.
        /// </summary>
        private const float PieceSize = 1f / 8f;
        private const float DefaultOffset = 0.0625f;

        private Rect _textureSide, _textureTop, _textureBotom, _textureInner;
        public CakeBlock(byte id) : base(id, BlockMaterial.Cake)
        {
            IsCube = false;
            IsSolid = false;
        }

        public override bool IsInteractive
        {
            get { return true; }
        }

        public override void InitBuilder(IBlockBuilderFactory blockBuilderFactory)
        {
            BlockBuilder = blockBuilderFactory.CreateCakeBuilder();
            Vertices = BlockBuilder.Vertices;
        }

        public override bool IsPlacedRelativePlayer()
        {
            return false;
        }

        /// <summary>
        /// Width is 1 - (1/8 + metaData/8): 0 gives 0.875, and 3 gives 0.5. GetOffset moves the
        /// left edge by the same amount, so the right edge stays at 15/16.
        /// </summary>
        public override Vector3 GetSize(byte metaData)
        {
            return new Vector3(1f - (PieceSize + PieceSize * metaData), 0.5f, 0.875f);
        }

        public override Vector3 GetOffset(byte metaData)
        {
            return new Vector3(DefaultOffset+metaData*PieceSize, 0,  DefaultOffset);
        }

        public override void RegisterTexture(Atlas.IAtlasResources atlasResources)
        {
            _textureSide = atlasResources.GetBlockTextureRect(TexturesName.CakeSide);
            _textureTop = atlasResources.GetBlockTextureRect(TexturesName.CakeTop);
            _textureBotom = atlasResources.GetBlockTextureRect(TexturesName.CakeBottom);
            _textureInner = atlasResources.GetBlockTextureRect(TexturesName.CakeInner);
        }

        /// <summary>
        /// Bits 0-4 (31) and 20 vertices are always set. Bit 5 and 4 more vertices are added only
        /// over air or a transparent-texture block.
        /// </summary>
        public override byte GetVisibleFaces(BlockData blockData, Vector3i worldPos, IMap map, out int vertexCount, byte initResult = 0)
        {
            var result = (byte)(initResult | 31);
            vertexCount = 20;

            var blockDataDown = map.GetBlockData(worldPos+Vector3i.Down);
            if (blockDataDown.Id == BlockFactory.AirId || blockDataDown.IsTransparentTexture)
            {
                result |= 32;
                vertexCount += 4;
            }

            return result;
        }

        /// <summary>
        /// Once a slice is gone, Left shows the inner texture, and Front, Back, Top and Bottom are
        /// scaled horizontally by 15/16 - metaData/8, e.g. 0.6875 at metadata 2.
        /// </summary>
        public override Rect GetFace(CubeFace face, CardinalDirections dir = CardinalDirections.North, byte metaData = 0)
        {
            var rect = _textureSide;
            switch (face)
            {
                case CubeFace.Top:
                    rect = _textureTop;
                    break;
                case CubeFace.Bottom:
                    rect = _textureBotom;
                    break;
                case CubeFace.Left:
                    rect = metaData == 0 ? _textureSide : _textureInner;
                    break;
                default:
                    rect = _textureSide;
                    break;
            }

            if (metaData != 0)
            {
                switch (face)
                {
                    case CubeFace.Front:
                    case CubeFace.Back:
                    case CubeFace.Top:
                    case CubeFace.Bottom:
                        rect = rect.Scale(15f/16f-PieceSize*metaData, 1);
                        break;
                    default:
                        break;
                }
            }
            return rect;
        }
        
        /// <summary>
        /// Only a change from above counts. If the cell at position is now empty, the cake at
        /// position + Up is broken.
        /// </summary>
        public override void OnNeighborBlockChange(IBlocksProcessService blockProcessService, IMap map, Vector3i position, Vector3i direction)
        {
            if (direction != Vector3i.Up)
            {
                return;
            }

            if (map.GetBlock(position.X, position.Y, position.Z)==null)
            {
                BreakBlock(map, blockProcessService, position + Vector3i.Up, sendEvent: false);
            }
        }

        public override bool CanBePlaced(IMap map, CardinalDirections side, Vector3i hitPosition)
        {
            return base.CanBePlaced(map, side, hitPosition) && side==CardinalDirections.Top;
        }

        /// <summary>
        /// Clears the current metadata bits in Data, writes the old value plus one (3 becomes 4)
        /// and stores it through PutBlockData. When Metadata then reads 7 the cake is broken
        /// without an event. The position is returned in every case.
        /// </summary>
        public override Vector3i? OnBlockActivated(IMap map, IBlocksProcessService blockProcessService, Vector3i position, BlockData blockData)
        {
            var oldMetadata = blockData.Metadata;
            blockData.Data &= (byte)~blockData.Metadata;
            blockData.Data |= (byte)(oldMetadata + 1);
            blockProcessService.PutBlockData(blockData.Id, blockData.Data, position, false, false);
            if (blockData.Metadata == 7)
            {
                BreakBlock(map, blockProcessService, position, sendEvent: false);
            }
            return position;
        }
    }
}
