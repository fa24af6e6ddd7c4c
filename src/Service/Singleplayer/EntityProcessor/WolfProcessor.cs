/*
 * Makes feeding an untamed wolf tame it: one held item is used up, the inventory update is sent,
 * the wolf is tamed to the player and an entity update is broadcast. Wolves that are already tamed
 * are fed by the base logic.
 */
using System.Collections.Generic;
using Planet.Model.Map;
using Planet.Model.Singleplayer.Entity;
using Planet.Model.Singleplayer.Entity.Player;
using Planet.Service.Network;
using protocol;

namespace Planet.Service.Singleplayer.EntityProcessor
{
	public class WolfProcessor : FeedEntityProcessor
	{
		public WolfProcessor(ISingleplayerPlayerHolder singleplayerPlayerHolder, IProcessEventService processEventService)
			: base(singleplayerPlayerHolder, processEventService)
		{
		}

		#region protected methods

		protected override bool FeedAnimal(IAgeableEntity animalEntity)
		{
			// The cast throws if the entity is not an ITameableEntity.
			var wolf = (ITameableEntity)animalEntity;

			if (!wolf.Tame.IsTamed)
			{
				var currentItem = SingleplayerPlayer.SingleplayerInventory.CurrentItem;

				// The item is taken before taming, and the inventory event tells whether the stack is
				// used up.
				currentItem.DecreaseItemCount(1);
				ProcessEventService.ProcessInventoryUpdatedEvent(new List<int> { SingleplayerPlayer.SingleplayerInventory.CurrentInventorySlot },
					new List<pItemStack> { EventServiceFactory.CreatePItemStack(currentItem) }, currentItem.NeedToRemove);
				// The update event needs the position local to the entity's chunk, worked out here
				// from its chunk position.
				var localPosition = animalEntity.ChunkPosition.ToLocalPosition(animalEntity.Position);
				wolf.Tame.Tame(SingleplayerPlayer);

				var mapEntityUpdatedEvent =
					EventServiceFactory.CreateMapEntityUpdatedEvent(animalEntity.Id, animalEntity.SingleplayerEntityType,
						animalEntity.ChunkPosition, localPosition, (int)animalEntity.GetCurrentRotationY(), 0, false);

				ProcessEventService.ProcessMapEntityUpdatedEvent(mapEntityUpdatedEvent);

				return true;
			}

			// Tamed wolves get the ordinary FeedEntityProcessor feeding.
			return base.FeedAnimal(animalEntity);
		}

		#endregion
	}
}
