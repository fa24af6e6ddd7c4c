/*
 * A small map entity holding an item stack; Item reads through that stack, so it throws while
 * ItemStack is null.
 */
using Planet.Model.Map;
using Planet.Model.Map.Item;

namespace Planet.Model.Entity
{
	public class DroppableItem : MapEntity, IDroppableItem
	{
		public DroppableItem(IMap map) : base(map)
		{
		}

		public ItemStack ItemStack { get; set; }

		public Map.Item.Item Item { get { return ItemStack.Item; } }

		public override float Height { get { return 0.3f; } }

		public override float Width { get { return 0.3f; } }
	}
}
