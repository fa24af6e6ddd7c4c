/*
 * Looks up blocks by integer id or by name, and exposes the shared atlas resources.
 */
using Planet.Model.Atlas;

namespace Planet.Model.Map.Block
{
	public interface IBlockSet
	{
		Block this[int id] { get; }

		Block this[string name] { get; }

		int BlocksCount { get; }

		bool IsPresent(int id);

		IAtlasResources AtlasResources { get; }
	}
}
