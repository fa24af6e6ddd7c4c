/*
 * Builds an item's mesh. Here rgb defaults to 0, while IBlockBuilder.Build defaults it to -1.
 */
using Planet.Model.Map.Item;
using Planet.Tools.Map;

namespace Planet.Model.Map.Block.Builder
{
	public interface IItemBuilder
	{
		IMeshData BuildItem(Item.Item item, short metaData, int rgb = 0);
	}
}
