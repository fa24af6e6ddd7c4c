/*
 * Produces a standalone mesh through one BuildTool call that takes no parameters.
 */
namespace Planet.Model.Map.Block.Builder
{
	public interface IHandBuilder
	{
		IMeshData BuildTool();
	}
}
