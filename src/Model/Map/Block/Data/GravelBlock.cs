/*
 * Block of sand material with no behavior of its own.
 */
using Planet.Enums;
using Planet.Model.Map.Block.Material;

namespace Planet.Model.Map.Block.Data
{
	public class GravelBlock : Block
	{
		public GravelBlock(byte id)
			: base(id, BlockMaterial.Sand)
		{
		}
	}
}
