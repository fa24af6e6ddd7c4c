/*
 * Defines a coloured carpet: a thin, non-solid, transparent slab 2/16 high that needs a block
 * beneath it. Sixteen colour names feed BlockKeys. The face test always adds the top face, and
 * adds the bottom face over a transparent-texture block.
 */
using UnityEngine;


using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.Map;
using Planet.Model.Map.Block.Builder;
using Planet.Model.Map.Block.Material;
using Planet.Tools.Map;

namespace Planet.Model.Map.Block.Data
{
    public class CarpetBlock : ColoredBlock
    {
        /// <summary>
        /// Masks for the bottom and top bits of the visible-face byte.
        /// </summary>
        private const byte DownSideBit = 1 << (int) CubeFace.Bottom;
        private const byte UpSideBit = 1 << (int) CubeFace.Top;
        private const float BuildOffset = 1f / 1000f;
        private const float MinHeight = 2f / 16;
        private readonly Vector3 _size = new Vector3(1f, MinHeight, 1f);

        /// <summary>
        /// Localised names in colour order, assigned to BlockKeys in the constructor.
        /// </summary>
        private static readonly string[] StainedGlassTypes = new[]
        {
            LangResources.Blocks.CarpetWhite,
            LangResources.Blocks.CarpetOrange,
            LangResources.Blocks.CarpetMagenta,
            LangResources.Blocks.CarpetLightBlue,
            LangResources.Blocks.CarpetYellow,
            LangResources.Blocks.CarpetLime,
            LangResources.Blocks.CarpetPink,
            LangResources.Blocks.CarpetGray,
            LangResources.Blocks.CarpetLightGray,
            LangResources.Blocks.CarpetCyan,
            LangResources.Blocks.CarpetPurple,
            LangResources.Blocks.CarpetBlue,
            LangResources.Blocks.CarpetBrown,
            LangResources.Blocks.CarpetGreen,
            LangResources.Blocks.CarpetRed,
            LangResources.Blocks.CarpetBlack
        };

        public CarpetBlock(byte id, BlockMaterial material) : base(id, material)
        {
            IconLocalYScale = MinHeight;
            BlockKeys = StainedGlassTypes;
            IsSolid = false;
            IsTransparent = true;
            IsTransparentTexture = true;
            IsTranslucent = false;
        }

        public override bool IsThin
        {
            get { return true; }
        }

        public override bool CanBePlaced(IMap map, CardinalDirections side, Vector3i hitPosition)
        {
            // The carpet would go into hitPosition + side. The cell under that must hold a block,
            // or placement fails before the base checks run.
            var targetPoint = (hitPosition + (Vector3i) side + Vector3i.Down);
            var targetPointBlock = map.GetBlock(targetPoint);
            if (targetPointBlock == null)
            {
                return false;
            }

            return base.CanBePlaced(map, side, hitPosition);
        }

        public override Vector3 GetCollisionSize(byte metaData, IMap map, Vector3i position)
        {
            return new Vector3(1f, MinHeight, 1f);
        }

        public override Vector3 GetOffset(byte metaData)
        {
            return Vector3.up * BuildOffset;
        }

        /// <summary>
        /// The drawn height is 0.124, lifted 0.001 by GetOffset, so it ends at 0.125. Collision
        /// uses the full MinHeight.
        /// </summary>
        public override Vector3 GetSize(byte metaData)
        {
            return new Vector3(1f, 0.124f, 1f);
        }

        /// <summary>
        /// Vertices are built from the 1 x MinHeight x 1 bounds, not taken from the builder.
        /// </summary>
        public override void InitBuilder(IBlockBuilderFactory blockBuilderFactory)
        {
            BlockBuilder = blockBuilderFactory.CreateColoredBlockBuilder();
            Vertices = Builder.BlockBuilder.Bounds2Vertices(_size);
        }

        /// <summary>
        /// Adds the bottom bit when the cell below has a transparent texture and the base left it
        /// unset. Adds the top bit whenever it is unset. Each addition brings 4 vertices.
        /// </summary>
        public override byte GetVisibleFaces(BlockData blockData, Vector3i worldPos, IMap map, out int vertexCount,
            byte initResult = 0)
        {
            var faces = base.GetVisibleFaces(blockData, worldPos, map, out vertexCount, initResult);

            var targetPoint = (worldPos + Vector3i.Down);
            var downTargetPointBlockData = map.GetBlockData(targetPoint);
            if (downTargetPointBlockData.IsTransparentTexture && (faces & DownSideBit) == 0)
            {
                faces |= DownSideBit;
                vertexCount += 4;
            }

            if ((faces & UpSideBit) == 0)
            {
                faces |= UpSideBit;
                vertexCount += 4;
            }

            return faces;
        }
    }
}
