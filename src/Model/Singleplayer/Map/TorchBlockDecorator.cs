/*
 * Decides whether an attached block drops after a neighbour changes, using its metadata to find
 * the side it hangs on. Changes reported downward are ignored. The metadata is read at position
 * plus direction: values 1 to 4 pick a horizontal side, and 5 picks the block below. When that
 * side holds no block, the first drop stack is returned; otherwise the result is null.
 */
using Planet.Enums;
using Planet.Model.Map;
using Planet.Service.Map;
using Planet.Tools.Map;
using protocol;

namespace Planet.Model.Singleplayer.Map
{
	public class TorchBlockDecorator : BlockDecorator
    {
		public TorchBlockDecorator()
		{
		}
		public override pItemStack GetDropBlocksAfterNeighborChange(IMap map, Vector3i position, Vector3i direction)
        {
            if (direction == Vector3i.Down)
            {
                return null;
            }

            // The block examined is the one at the changed side, not the original position.
            position += direction;
            byte metadata = map.GetBlockData(position).Metadata;
            bool drop = false;

            // Metadata 1 checks West, 2 East, 3 South, 4 North and 5 below; any other value leaves
            // drop false.
            switch (metadata)
            {
                case 1:
                   Vector3i newPos = position + (Vector3i)CardinalDirections.West;
                    drop = map.GetBlock(newPos.X, newPos.Y, newPos.Z) == null;

                    break;
                case 2:
                    newPos = position + (Vector3i)CardinalDirections.East;
                    drop = map.GetBlock(newPos.X, newPos.Y, newPos.Z) == null;
                    break;
                case 4:
                    newPos = position + (Vector3i)CardinalDirections.North;
                    drop = map.GetBlock(newPos.X, newPos.Y, newPos.Z) == null;
                    break;
                case 3:
                    newPos = position + (Vector3i)CardinalDirections.South;
                    drop = map.GetBlock(newPos.X, newPos.Y, newPos.Z) == null;
                    break;
                case 5:
                    newPos = position + Vector3i.Down;
                    drop = map.GetBlock(newPos.X, newPos.Y, newPos.Z) == null;
                    break;
            }

            if (drop)
            {
                var dropItem = GetDropBlocks(metadata);
                return dropItem[0];
            }

            return null;
        }
    }
}
