/*
 * Specialises the liquid decorator for ids 10 and 11, with a spread distance of 3. Wherever this
 * liquid would drain or spread into a block of id 8, 9 or 79, that position is replaced instead:
 * with id 49 when the current block's metadata is 0, and with id 4 otherwise. Both the drain and
 * the replace paths check this first and fall back to the base behaviour only when no replacement
 * happened.
 */
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Service.Map;
using Planet.Service.Singleplayer.TickBlocksService;
using Planet.Tools.Map;

namespace Planet.Model.Singleplayer.Map
{
	public class LavaBlockDecorator : LiquidBlockDecorator
	{
		public LavaBlockDecorator(IMap map, IBlocksProcessService blocksProcessService, ITickBlocksService tickBlocksService, Planet.Service.SinglePlayer.ISingleplayerPutBlockService putBlockService, IBlockDecoratorSet blockSet) : base(map, blocksProcessService, tickBlocksService, putBlockService, blockSet)
		{
			this.MaxDistance = 3;
		}

		protected override byte LiquidId
		{
			get
			{
				return 10;
			}
		}

		protected override byte StillLiquidId
		{
			get
			{
				return 11;
			}
		}

		protected override System.Collections.Generic.IEnumerable<Vector3i> Drain(BlockData currentBlock, BlockData nearBlock, Vector3i drainPos)
		{
			if (TryPutStone(currentBlock, nearBlock, drainPos))
			{
				// After a replacement only drainPos is reported, and the base drain does not run.
				return new Vector3i[] { drainPos };
			}
			return base.Drain(currentBlock, nearBlock, drainPos);
		}

		protected override void ReplaceBlock(BlockData currentBlock, BlockData nearBlock, Vector3i nearPos, int newBlockMetaData, bool isSurvival)
		{
			if (TryPutStone(currentBlock, nearBlock, nearPos))
			{
				// The replaced position is recorded in BuiltLiquidPositions, and the base replace
				// is skipped.
				BuiltLiquidPositions.Add(nearPos);
				return;
			}
			base.ReplaceBlock(currentBlock, nearBlock, nearPos, newBlockMetaData, isSurvival);
		}

		protected bool TryPutStone(BlockData currentBlock, BlockData nearBlock, Vector3i pos)
		{
			if (nearBlock.Id == 8 || nearBlock.Id == 9 || nearBlock.Id == 79)
			{
				if (currentBlock.Metadata == 0)
				{
					// The old block is removed before the new one is put, in both branches.
					BlocksProcessService.RemoveBlockData(pos, false, true);
					BlocksProcessService.PutBlockData(49, 0, pos, false, false);
				}
				else
				{
					BlocksProcessService.RemoveBlockData(pos, false, true);
					BlocksProcessService.PutBlockData(4, 0, pos, false, false);
				}
				return true;
			}
			return false;
		}
	}
}
