/*
 * Water version of LiquidBlockDecorator, with 8 as the flowing id and 9 as the still id. After the
 * base spread, a cell can become a source block (id 8, metadata 0) when enough neighbouring
 * sources support it. Whenever draining or replacing meets block 10 or 11, TryPutStone replaces
 * the target cell instead of spreading water into it. A lava neighbour with metadata 0 gives block
 * 49, and any other metadata gives block 4.
 */
using System.Collections.Generic;
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Service.Map;
using Planet.Service.SinglePlayer;
using Planet.Service.Singleplayer.TickBlocksService;
using Planet.Tools.Map;

namespace Planet.Model.Singleplayer.Map
{
    public class WaterBlockDecorator : LiquidBlockDecorator
    {
        public WaterBlockDecorator(IMap map, IBlocksProcessService blocksProcessService, ITickBlocksService tickBlocksService, ISingleplayerPutBlockService putBlockService, IBlockDecoratorSet blockSet)
            : base(map, blocksProcessService, tickBlocksService, putBlockService, blockSet)
        { }

        protected override byte LiquidId
        {
            get { return 8; }
        }

        protected override byte StillLiquidId
        {
            get { return 9; }
        }

        protected override IEnumerable<Vector3i> UpdateLiquid(Vector3i worldPos, bool isSurvival)
        {
            IEnumerable<Vector3i> near = base.UpdateLiquid(worldPos, isSurvival);
            
            // A null result from the base skips the source check.
            if (near == null)
            {
                return null;
            }

            var downBlockData = Map.GetBlockData(worldPos + Vector3i.Down);
            // A new source needs support from below, either a source water block or a solid block.
            // A missing block definition counts as not solid.
            if (!IsSource(ref downBlockData))
            {
                Block downblock = Map.GetBlock(downBlockData.Id);
                if (downblock == null || downblock.IsSolid == false)
                {
                    return near;
                }
            }

            int sourceCounter = 0;
            for (int i = 0; i < Vector2i.Directions.Length; ++i)
            {
                Vector2i dir = Vector2i.Directions[i];
                Vector3i pos = new Vector3i(worldPos.X + dir.X, worldPos.Y, worldPos.Z + dir.Z);
                var blockData = Map.GetBlockData(pos);
                if (IsSource(ref blockData))
                {
                    sourceCounter++;
                }
            }

            // With two or more source neighbours at the same height, this cell becomes a source.
            if (sourceCounter >= 2)
            {
                BlocksProcessService.PutBlockData(LiquidId, 0, worldPos, false, false);
            }

            return near;
        }

        protected override IEnumerable<Vector3i> Drain(BlockData currentBlock, BlockData nearBlock, Vector3i drainPos)
        {
            if (TryPutStone(currentBlock, nearBlock, drainPos))
            {
                // After a replacement, only the drained position is reported and the base drain
                // does not run.
                return new[] { drainPos };
            }

            return base.Drain(currentBlock, nearBlock, drainPos);
        }

        protected override void ReplaceBlock(BlockData currentBlock, BlockData nearBlock, Vector3i nearPos, int newBlockMetaData, bool isSurvival)
        {
            if (TryPutStone(currentBlock, nearBlock, nearPos))
            {
                // The replaced cell is still recorded in BuiltLiquidPositions, the same as a
                // normal spread.
                BuiltLiquidPositions.Add(nearPos);
                return;
            }
            base.ReplaceBlock(currentBlock, nearBlock, nearPos, newBlockMetaData, isSurvival);
        }

        protected bool TryPutStone(BlockData currentBlock, BlockData nearBlock, Vector3i pos)
        {
            if ((nearBlock.Id == 10 || nearBlock.Id == 11))
            {
                if (nearBlock.Metadata == 0)
                {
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

        private bool IsSource(ref BlockData blockData)
        {
            // Both flowing and still ids count as a source, but only when metadata is 0.
            return (blockData.Id == LiquidId || blockData.Id == StillLiquidId) && blockData.Metadata == 0;
        }
    }
}
