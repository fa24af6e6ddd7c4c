/*
 * Decides whether a cactus breaks when a neighbour changes. A change from below is ignored. A
 * change above drops it when position is empty, and a change at a side drops it when the block at
 * position is not transparent. The drop is one stack of id 81.
 */
using Planet.Model.Map;
using Planet.Tools.Map;
using protocol;

namespace Planet.Model.Singleplayer.Map
{
	public class CactusBlockDecorator : BlockDecorator
	{
		public override pItemStack GetDropBlocksAfterNeighborChange(IMap map, Vector3i position, Vector3i direction)
		{
			if (direction == Vector3i.Down)
			{
				return null;
			}
			if (direction == Vector3i.Up && map.GetBlock(position.X, position.Y, position.Z) == null || direction != Vector3i.Up && !map.GetBlockMaterial(position.X, position.Y, position.Z).IsTransparent)
			{
				return EventServiceFactory.CreatePItemStack(81, 0, 1, 0);
			}
			return null;
		}
	}
}
