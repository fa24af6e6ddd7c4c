/*
 * Decides whether the block one step above a changed position should drop. It reacts only to
 * changes reported upward: when the position holds no block or a non-water block, it returns the
 * first drop stack for the block above; otherwise it returns null.
 */
using Planet.Model.Map;
using Planet.Service.Map;
using protocol;

namespace Planet.Model.Singleplayer.Map
{
	public class LilypadBlockDecorator: BlockDecorator
    {
		public LilypadBlockDecorator()
		{
		}
		public override pItemStack GetDropBlocksAfterNeighborChange(IMap map, Tools.Map.Vector3i position, Tools.Map.Vector3i direction)
	    {
	        if (direction != Tools.Map.Vector3i.Up)
	        {
	            return null;
	        }
	        var curBlock = map.GetBlock(position.X, position.Y, position.Z);

	        if (curBlock == null || !curBlock.IsWater)
	        {
	            position += direction;
	            var blockInfoAt = map.GetBlockData(position);
	            // Only the first stack is returned, so GetDropBlocks must yield at least one entry
	            // for this metadata.
	            var dropItem = GetDropBlocks(blockInfoAt.Metadata);
	            return dropItem[0];
	        }

	        return null;
	    }
    }
}
