/*
 * Lets a bed drop items only from its head part, so a two-part bed yields a single drop set; other
 * metadata, or a block that is not a BedBlock, drops nothing.
 */
using System.Collections.Generic;
using Planet.Model.Map.Block.Data;
using protocol;

namespace Planet.Model.Singleplayer.Map
{
	public class BedBlockDecorator : BlockDecorator
	{
		public override List<pItemStack> GetDropBlocks(byte blockMetadata)
		{
			var block = Block as BedBlock;
			if (block == null)
			{
				return new List<pItemStack>();
			}
			if (block.IsBlockHeadOfBed(blockMetadata))
			{
				return base.GetDropBlocks(blockMetadata);
			}
			return new List<pItemStack>();
		}
	}
}
