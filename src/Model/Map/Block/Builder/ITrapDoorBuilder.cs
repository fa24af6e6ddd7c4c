/*
 * Trap door builder contract: no members of its own beyond IBlockBuilder.
 */
namespace Planet.Model.Map.Block.Builder
{
	public interface ITrapDoorBuilder : IBlockBuilder
	{
	}
}
