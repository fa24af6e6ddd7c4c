/*
 * Block with the given id and material and no behavior of its own.
 */
using Planet.Enums;
using Planet.Model.Map.Block.Material;

namespace Planet.Model.Map.Block.Data
{
	public class GlowStoneBlock : Block
	{
		public GlowStoneBlock(byte id, BlockMaterial material)
			: base(id, material)
		{
		}
	}
}
