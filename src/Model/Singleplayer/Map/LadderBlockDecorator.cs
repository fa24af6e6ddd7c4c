using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Tools.Map;
using protocol;

namespace Planet.Model.Singleplayer.Map
{
	public class LadderBlockDecorator : BlockDecorator
	{
		public override pItemStack GetDropBlocksAfterNeighborChange(IMap map, Vector3i position, Vector3i direction)
		{
			// A ladder falls only when a side neighbour changes. It looks at the block it faces,
			// and if that block has nothing behind it, the drop is taken from the ladder's own
			// metadata.
			if (direction == Vector3i.Up || direction == Vector3i.Down)
			{
				return null;
			}
			position += direction;
			BlockData blockData = map.GetBlockData(position);
			Planet.Model.Map.Block.Block block = map.GetBlock(blockData.Id);
			byte metadata = blockData.Metadata;
			Vector3i pos = position + (Vector3i)block.GetDirection(metadata);
			bool flag = map.GetBlock(pos.X, pos.Y, pos.Z) == null;
			if (flag)
			{
				return GetDropBlocks(metadata)[0];
			}
			return null;
		}
	}
}
