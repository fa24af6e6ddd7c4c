/*
 * Block with the given material whose texture is marked as partly transparent.
 */
using Planet.Enums;
using Planet.Model.Map.Block.Material;

namespace Planet.Model.Map.Block.Data
{
	public class LeavesBaseBlock : Block
	{
		public LeavesBaseBlock(byte id, BlockMaterial material)
			: base(id, material)
		{
			IsTransparentTexture = true;
		}
	}
}
