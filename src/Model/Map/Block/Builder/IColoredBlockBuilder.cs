/*
 * Adds a read-only SimpleLight flag to the block builder contract.
 */
namespace Planet.Model.Map.Block.Builder
{
	public interface IColoredBlockBuilder : IBlockBuilder
	{
		bool SimpleLight { get; }
	}
}
