/*
 * Item block whose BlockId always reports 144, whatever id it was built with.
 */
using Planet.Model.Map.Block;
using Planet.Model.Map.Block.Data;

namespace Planet.Model.Map.Item.Data
{
	public class ItemHead : ItemBlock
	{
		public ItemHead(short id, IBlockSet blockSet)
			: base(id, blockSet)
		{
		}

		public override short BlockId
		{
			get
			{
				return 144;
			}
		}
	}
}
