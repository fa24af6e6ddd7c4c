/*
 * Cobblestone wall builder contract: no members of its own beyond IBlockBuilder.
 */
namespace Planet.Model.Map.Block.Builder
{
	public interface ICobbleStoneWallBuilder : IBlockBuilder
	{
	}
}
