/*
 * Block of stone material with no behavior of its own.
 */
using Planet.Enums;
using Planet.Model.Map.Block.Material;

namespace Planet.Model.Map.Block.Data
{
	public class HardenedClayBlock : Block
	{
		public HardenedClayBlock(byte id)
			: base(id, BlockMaterial.Stone)
		{
		}
	}
}
