/*
 * Feeding variant for young animals that replaces only the ageable feeding path, so the base class
 * still handles taming. Each feed takes one item from the held stack and reports that slot. It
 * then cuts GrowingAge to 90% and sends an entity update carrying hunger, maturity, in-love and
 * skin.
 */
using Planet.Model.Map;
using Planet.Model.Map.Item;
using Planet.Model.Singleplayer.Entity;
using Planet.Model.Singleplayer.Entity.Player;
using Planet.Service.Network;
using Planet.Service.Tools;
using Planet.Tools.Map;
using protocol;
using System.Collections.Generic;
using UnityEngine;

namespace Planet.Service.Singleplayer.EntityProcessor
{
	public class ChildProcessor : FeedEntityProcessor
	{
		private readonly IToolsService _toolsService;

        public ChildProcessor(
			ISingleplayerPlayerHolder singleplayerPlayerHolder,
			IProcessEventService processEventService,
			IToolsService toolsService
			)
			: base(singleplayerPlayerHolder, processEventService)
		{
			_toolsService = toolsService;
		}

		/// <summary>
		/// Unlike the base version, this does not call Breeding.Eat. It always returns true and
		/// sends the removal flag as false.
		/// </summary>
		protected override bool FeedAnimal(IAgeableEntity animalEntity)
		{
			ItemStack item = SingleplayerPlayer.SingleplayerInventory.CurrentItem;

            item.DecreaseItemCount(1);
			ProcessEventService.ProcessInventoryUpdatedEvent(
				new List<int> { SingleplayerPlayer.SingleplayerInventory.CurrentInventorySlot },
				new List<pItemStack> { EventServiceFactory.CreatePItemStack(item) },
                false
                );

			// The int cast truncates toward zero, for example -24000 becomes -21600, and -5
			// becomes -4 (from -4.5).
			animalEntity.Age.GrowingAge = (int)(animalEntity.Age.GrowingAge * 0.9f);

			Vector3 position = Chunk.ToLocalPosition(animalEntity.ChunkPosition, animalEntity.Position);
			pMapEntityUpdatedEvent updateEvent = EventServiceFactory.CreateMapEntityUpdatedEvent(
					animalEntity.Id,
					animalEntity.SingleplayerEntityType,
					animalEntity.ChunkPosition,
					position,
					animalEntity.GetCurrentRotationY(),
					0,
					false);
			EventServiceFactory.SpecifyHunger(updateEvent, animalEntity.Breeding.IsHunger);
			EventServiceFactory.SpecifyMaturity(updateEvent, animalEntity, _toolsService);
			// In-love is always sent as true after a feed here.
			EventServiceFactory.SpecifyIsInLove(updateEvent, true);
			EventServiceFactory.SpecifySkin(updateEvent, animalEntity.SkinId);
            ProcessEventService.ProcessMapEntityUpdatedEvent(updateEvent);
			return true;
		}
	}
}
