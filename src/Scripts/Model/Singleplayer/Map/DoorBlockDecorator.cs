/*
 * Reacts only to changes reported with direction Up. When position is empty, it returns the first
 * drop for the metadata of the block one step above position; otherwise it returns null.
 */
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Model.Singleplayer.Map;
using Planet.Tools.Map;
using protocol;

namespace Planet.Scripts.Model.Singleplayer.Map
{
	public class DoorBlockDecorator : BlockDecorator
	{
		public override pItemStack GetDropBlocksAfterNeighborChange(IMap map, Vector3i position, Vector3i direction)
		{
			if (direction != Vector3i.Up)
			{
				return null;
			}
			if (map.GetBlock(position.X, position.Y, position.Z) == null)
			{
				BlockData blockData = map.GetBlockData(position + direction);
				return GetDropBlocks(blockData.Metadata)[0];
			}
			return null;
		}
	}
}
