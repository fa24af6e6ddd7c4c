/*
 * Picks leaf drops by metadata. The values 3, 7, 11 and 15 use DropsData[1] and all others use
 * DropsData[0]. The values 0, 4, 8 and 12 also roll DropsData[2] when its id is 260, so those
 * values need a third entry in DropsData.
 */
using System.Collections.Generic;
using protocol;

namespace Planet.Model.Singleplayer.Map
{
	public class LeavesBlockDecorator : BlockDecorator
	{
		public override List<pItemStack> GetDropBlocks(byte blockMetadata)
		{
			var list = new List<pItemStack>();
			DropData dropData = IsJungle(blockMetadata) ? DropsData[1] : DropsData[0];
			AddDropItem(list, dropData, blockMetadata);
			if (IsOak(blockMetadata))
			{
				dropData = DropsData[2];
				if (dropData.Id == 260)
				{
					AddDropItem(list, dropData, blockMetadata);
				}
			}
			return list;
		}

		private bool IsOak(byte metadata)
		{
			return metadata == 0 || metadata == 4 || metadata == 8 || metadata == 12;
		}

		private bool IsJungle(byte metadata)
		{
			return metadata == 3 || metadata == 7 || metadata == 11 || metadata == 15;
		}
	}
}
