/*
 * Fence gate builder contract: no members of its own beyond IBlockBuilder.
 */
namespace Planet.Model.Map.Block.Builder
{
	public interface IFenceGateBuilder : IBlockBuilder
	{
	}
}
