/*
 * Sets the drops for two-part plants. Breaking one gives a single stack of id 175 for metadata 0,
 * and otherwise the base drop with metadata 0. Harvesting with item 359 gives a special drop, and
 * harvesting a block whose metadata has bit 8 set gives nothing.
 */
using System.Collections.Generic;
using protocol;

namespace Planet.Model.Singleplayer.Map
{
	public class DoublePlantBlockDecorator : BlockDecorator
	{
		public override List<pItemStack> GetDropBlocks(byte blockMetadata)
		{
			if (blockMetadata == 0)
			{
				var list = new List<pItemStack>
				{
					EventServiceFactory.CreatePItemStack(175, 0, 1, 0)
				};
				return list;
			}
			return base.GetDropBlocks(0);
		}

		public override List<pItemStack> HarvestBlock(byte blockMetadata, int itemId)
		{
			if ((blockMetadata & 8) != 0)
			{
				return new List<pItemStack>();
			}
			if (itemId == 359)
			{
				// Metadata 2 gives two of id 31 with metadata 1, and metadata 3 gives two with
				// metadata 2; any other value gives one id 175 with the block's own metadata.
				if (blockMetadata == 3 || blockMetadata == 2)
				{
					pItemStack pItemStack = new pItemStack
					{
						item = new pItem
						{
							type = 31,
							metadata = ((blockMetadata == 3) ? 2 : 1)
						},
						size = 2
					};
					return new List<pItemStack>
					{
						pItemStack
					};
				}
				pItemStack pItemStack2 = new pItemStack
				{
					item = new pItem
					{
						type = 175,
						metadata = blockMetadata
					},
					size = 1
				};
				return new List<pItemStack>
				{
					pItemStack2
				};
			}
			return base.HarvestBlock(blockMetadata, itemId);
		}
	}
}
