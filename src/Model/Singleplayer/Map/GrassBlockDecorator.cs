/*
 * Drops always carry metadata 0 through the base path. The exception is harvesting with item 359,
 * which yields one stack of id 31 that keeps the block's own metadata.
 */
using System.Collections.Generic;
using protocol;

namespace Planet.Model.Singleplayer.Map
{
	public class GrassBlockDecorator : BlockDecorator
	{
		public override byte DamageDropped(byte blockMetaData)
		{
			return 0;
		}

		public override List<pItemStack> HarvestBlock(byte blockMetadata, int itemId)
		{
			if (itemId == 359)
			{
				pItemStack item = new pItemStack
				{
					item = new pItem
					{
						type = 31,
						metadata = blockMetadata
					},
					size = 1
				};
				List<pItemStack> list = new List<pItemStack>
				{
					item
				};
				return list;
			}
			return base.HarvestBlock(blockMetadata, itemId);
		}
	}
}
