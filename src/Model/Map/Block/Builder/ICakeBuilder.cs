/*
 * Cake builder contract: declares no members of its own beyond IBlockBuilder.
 */
namespace Planet.Model.Map.Block.Builder
{
	public interface ICakeBuilder : IBlockBuilder
	{
	}
}
