/*
 * Item block that differs from ItemBlock only in always reporting a cube shape.
 */
using Planet.Enums;
using Planet.Model.Map.Block;

namespace Planet.Model.Map.Item.Data
{
	public class GlassItemBlock : ItemBlock
	{
		public GlassItemBlock(short id, IBlockSet blockSet) : base(id, blockSet)
		{
		}

		public override BlockType BlockType { get { return BlockType.Cube; } }
	}
}
