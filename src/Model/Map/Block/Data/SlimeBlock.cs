/*
 * Slime block that is translucent but not transparent, has a transparent texture, blocks no light
 * and is meshed by the factory's slime builder. Visible faces come from the base test. When any
 * vertices result, 24 more are reserved, so a base count of 8 becomes 32.
 */
using Planet.Model.Map.Block.Builder;
using Planet.Model.Map.Block.Material;
using Planet.Tools.Map;
using UnityEngine;

#pragma warning disable 660,661

namespace Planet.Model.Map.Block.Data
{
    public class SlimeBlock : Block
    {
        public SlimeBlock(byte id, BlockMaterial material)
            : base(id, material)
        {
            IsTranslucent = true;
            IsTransparent = false;
            IsTransparentTexture = true;
            LightOpacity = 0;
        }

        public override byte GetVisibleFaces(BlockData blockData, Vector3i worldPos, IMap map, out int vertexCount,
            byte initResult = 0)
        {
            var visibleFaces = base.GetVisibleFaces(blockData, worldPos, map, out vertexCount, initResult);

            if (vertexCount != 0)
            {
                // A count of zero stays zero, so a fully hidden block reserves nothing.
                vertexCount += 24;
            }

            return visibleFaces;
        }

        public override void InitBuilder(IBlockBuilderFactory blockBuilderFactory)
        {
            BlockBuilder = blockBuilderFactory.CreateSlimeBlockBuilder();
            Vertices = BlockBuilder.Vertices;
        }
    }
}
