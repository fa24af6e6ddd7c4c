/*
 * Handles the player using a held item on a sheep. With an empty hand nothing happens. One item id
 * shears an unsheared sheep: it drops two or three one-item stacks, marks the sheep sheared,
 * broadcasts the entity update and damages the held item. Another id recolours the sheep and uses
 * up one item, and anything else goes to the base feeding logic. Both actions end with an
 * inventory update for the current slot that says whether the stack must be removed.
 */
using System.Collections.Generic;
using Planet.Model.Map;
using Planet.Model.Map.Item;
using Planet.Model.Singleplayer.Entity.Mobs;
using Planet.Model.Singleplayer.Entity.Player;
using Planet.Service.Network;
using Planet.Service.Singleplayer.Physics;
using protocol;

namespace Planet.Service.Singleplayer.EntityProcessor
{
	public class SheepProcessor : FeedEntityProcessor
	{
		#region private constants

		private const int SheepColorCount = 15;
		private const short ItemDamage = 1;

		#endregion

		#region private fields

		private IEntityPhysicsService _entityPhysicsService;
		private IItemStackFactory _itemStackFactory;

		#endregion

		#region constructors

		public SheepProcessor(ISingleplayerPlayerHolder singleplayerPlayerHolder,
			IProcessEventService processEventService,
			IEntityPhysicsService entityPhysicsService,
			IItemStackFactory itemStackFactory)
			: base(singleplayerPlayerHolder, processEventService)
		{
			_entityPhysicsService = entityPhysicsService;
			_itemStackFactory = itemStackFactory;
		}

		#endregion

		#region public methods

		public override bool Apply(Model.Singleplayer.Entity.ISingleplayerEntity entity)
		{
			var currentItem = SingleplayerPlayer.SingleplayerInventory.CurrentItem;

			if (currentItem == null)
			{
				return false;
			}

			// The direct cast throws if the entity is not an ISheep.
			var sheep = (ISheep)entity;

			// On an already sheared sheep, this item falls through to the later checks.
			if (currentItem.Item.Id == 359 && !sheep.IsSheared)
			{
				ShearSheep(sheep);
				return true;
			}

			if (currentItem.Item.Id == 351)
			{
				SetColorSheep(sheep, currentItem.ItemDamage);
				return true;
			}

			return base.Apply(entity);
		}

		public override IList<Uniject.Interface.IReleasable> Release()
		{
			_itemStackFactory = null;
			_entityPhysicsService = null;
			return base.Release();
		}

		protected void ShearSheep(ISheep sheep)
		{
			var currentItem = SingleplayerPlayer.SingleplayerInventory.CurrentItem;

			// Random.Range with ints excludes the upper bound, so 2 or 3 stacks drop.
			var dropItemCount = UnityEngine.Random.Range(2, 4);
			for (var i = 0; i < dropItemCount; i++)
			{
				// Each stack carries the sheep's SkinId and spawns one unit above the sheep.
				var itemStack = _itemStackFactory.CreateItemStack(35, 1, sheep.SkinId, 0);

				var droppableItem = _entityPhysicsService.CreateDroppableItem(itemStack,
					sheep.Position + UnityEngine.Vector3.up, sheep.Id);

				droppableItem.AddVelocity(UnityEngine.Quaternion.Euler(0,
						UnityEngine.Random.Range(0, 360),
						UnityEngine.Random.Range(5, 30)) *
					(UnityEngine.Vector3.forward * 0.25f));
			}

			sheep.IsSheared = true;

			pMapEntityUpdatedEvent mapEntityUpdatedEvent = EventServiceFactory.CreateMapEntityUpdatedEvent(
				sheep.Id, pMapEntityType.Sheep, sheep.Position3I.ToChunkPosition(), Chunk.ToLocalPosition(sheep.Position),
				sheep.GetCurrentRotationY(), 0, false);
			EventServiceFactory.SpecifySheared(mapEntityUpdatedEvent, true);
			// The colour is copied into the event so that the update carries the sheep's current
			// skin.
			mapEntityUpdatedEvent.entity.color = sheep.SkinId;

			ProcessEventService.ProcessMapEntityUpdatedEvent(mapEntityUpdatedEvent);

			currentItem.DamageItem(ItemDamage);
			ProcessEventService.ProcessInventoryUpdatedEvent(new List<int> { SingleplayerPlayer.SingleplayerInventory.CurrentInventorySlot },
				new List<pItemStack> { EventServiceFactory.CreatePItemStack(currentItem) }, currentItem.NeedToRemove);
		}

		public void SetColorSheep(ISheep sheep, int color)
		{
			var currentItem = SingleplayerPlayer.SingleplayerInventory.CurrentItem;

			// The colour is mirrored: damage 0 gives SkinId 15 and damage 4 gives 11. Values above
			// 15 go negative and the byte cast wraps them, so 16 gives 255.
			sheep.SkinId = (byte)(SheepColorCount - color);

			var mapEntityUpdatedEvent = EventServiceFactory.CreateMapEntityUpdatedEvent(
				sheep.Id, pMapEntityType.Sheep, sheep.Position3I.ToChunkPosition(), Chunk.ToLocalPosition(sheep.Position),
				sheep.GetCurrentRotationY(), 0, false);
			mapEntityUpdatedEvent.entity.color = SheepColorCount - color;
			ProcessEventService.ProcessMapEntityUpdatedEvent(mapEntityUpdatedEvent);
			// Recolouring takes one item from the stack, whereas shearing only damages the held
			// item.
			currentItem.DecreaseItemCount(1);
			ProcessEventService.ProcessInventoryUpdatedEvent(new List<int> { SingleplayerPlayer.SingleplayerInventory.CurrentInventorySlot },
				new List<pItemStack> { EventServiceFactory.CreatePItemStack(currentItem) }, currentItem.NeedToRemove);
		}

		#endregion
	}
}
