/*
 * Lets blocks beside a changed position drop as items. Each neighbour in Vector3i.Directions is
 * asked, through its decorator, whether the change makes it drop. Any returned stack is spawned as
 * a droppable item at that neighbour and pushed in a random horizontal direction.
 */
using Planet.Model.Map;
using Planet.Model.Map.Item;
using Planet.Model.Singleplayer.Entity;
using Planet.Model.Singleplayer.Map;
using Planet.Service.Singleplayer.Physics;
using Planet.Tools.Map;
using UnityEngine;

namespace Planet.Service.SinglePlayer.CheckNeighborService
{
	public class CheckNeighborService : ICheckNeighborService {

		#region private fields

		private readonly IBlockDecoratorSet _blockSet;
		private readonly IMap _map;
		private readonly IEntityPhysicsService _entityPhysicsService;
		private readonly IItemStackFactory _itemStackFactory;

		#endregion

		#region constructors

		public CheckNeighborService(
			IBlockDecoratorSet blockSet,
			IMap map,
			IEntityPhysicsService entityPhysicsService,
			IItemStackFactory itemStackFactory) {

			_blockSet = blockSet;
			_map = map;
			_entityPhysicsService = entityPhysicsService;
			_itemStackFactory = itemStackFactory;
		}

		#endregion

		#region public methods

		public void NotifyNeighbor(Vector3i position) {
			for (int i = 0, length = Vector3i.Directions.Length; i < length; i++) {
				var neighbourPosition = position + Vector3i.Directions[i];
				var blockData = _map.GetBlockData(neighbourPosition.X, neighbourPosition.Y, neighbourPosition.Z);
				// Ids with no decorator are skipped.
				var block = _blockSet[blockData.Id];
				if (block != null) {
					// The decorator gets the changed position and the direction toward itself, not
					// its own position.
					var dropItemStack = block.GetDropBlocksAfterNeighborChange(_map, position, Vector3i.Directions[i]);
					if (dropItemStack == null) {
						continue;
					}
					var itemStack = _itemStackFactory.CreateItemStack(dropItemStack.item.type, (byte)dropItemStack.size, dropItemStack.item.metadata);
					var droppableItem = _entityPhysicsService.CreateDroppableItem(itemStack, position + Vector3i.Directions[i], 0);
					// Rotating forward by a random yaw of 0 to 359 degrees gives a horizontal push
					// of 0.1 to 0.3.
					droppableItem.AddVelocity(Quaternion.Euler(0,
							Random.Range(0, 360), 0) *
						(Vector3.forward * Random.Range(0.1f, 0.3f)));
				}
			}
		}

		#endregion
	}
}
