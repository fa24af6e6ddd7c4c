/*
 * A breakable block that is transparent, not a full cube, and drawn by the simple-light builder,
 * whose vertices it copies into its own Vertices.
 */
using Planet.Model.Map.Block.Builder;
using Planet.Model.Map.Block.Material;

namespace Planet.Model.Map.Block.Data
{
    public class GlassBlock : BreakableBlock
    {
        public GlassBlock(byte id, BlockMaterial material) : base(id, material)
        {
            IsTransparent = true;
            IsCube = false;
        }

        public override void InitBuilder(IBlockBuilderFactory blockBuilderFactory)
        {
            BlockBuilder = blockBuilderFactory.CreaateSimpleLightBlockBuilder();
            Vertices = BlockBuilder.Vertices;
        }
    }
}
