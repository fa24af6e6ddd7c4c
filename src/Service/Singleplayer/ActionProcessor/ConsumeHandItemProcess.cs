/*
 * Eats the held item and updates the inventory, including for items that leave something behind.
 * The consume service decides whether a leftover exists. When it does, the leftover is added and
 * every main slot is reported; otherwise ConsumeItem only shrinks the held stack and reports that
 * slot. Process and ConsumeItem fill the same index and stack lists, which are sent as one
 * inventory event from the main thread.
 */
using System.Collections.Generic;
using Planet.Controller;
using Planet.Enums.Thread;
using Planet.Model.Map.Item;
using Planet.Model.Network.Protobuf;
using Planet.Model.Singleplayer.Consume;
using Planet.Model.Singleplayer.Entity.Player;
using Planet.Model.Singleplayer.Food;
using Planet.Service.Network;
using Planet.Tools.Map;
using protocol;
using Uniject.Interface;

namespace Planet.Service.Singleplayer.ActionProcessor
{
	public class ConsumeHandItemProcess : BaseActionProcess
	{
		private readonly IThreadController _threadController;
		private readonly ISingleplayerFoodService _foodService;
		private readonly IItemStackFactory _itemStackFactory;
		private readonly ISingleplayerConsumeItemService _singleplayerConsumeItemService;
		private readonly ISurvivalSingleplayerPlayer _singleplayerPlayer;

		public ConsumeHandItemProcess(IProcessEventService processEventService,
			ISingleplayerPlayerHolder singleplayerPlayerHolder, ISingleplayerConsumeItemService singleplayerConsumeItemService, IItemStackFactory itemStackFactory,
			ISingleplayerFoodService foodService, IThreadController threadController)
			: base(processEventService)
		{
			_singleplayerPlayer = (ISurvivalSingleplayerPlayer) singleplayerPlayerHolder.Player;
			_foodService = foodService;
			_threadController = threadController;
			_singleplayerConsumeItemService = singleplayerConsumeItemService;
			_itemStackFactory = itemStackFactory;
		}

		public override List<Vector2i> Process(ProtoAction action)
		{
			var indexes = new List<int>();
			var items = new List<pItemStack>();
			var singleplayerPlayer = _singleplayerPlayer;
			var currentItem = singleplayerPlayer.SingleplayerInventory.CurrentItem;
			// A non-null result gives the id and metadata of the item that is left after
			// consuming.
			var result = _singleplayerConsumeItemService.GetConsumeChangeItem(currentItem.Item.Id, currentItem.ItemDamage);
			if (result != null)
			{
				var changedItem = _itemStackFactory.CreateItemStack(result.Value.Id, 1, result.Value.Metadata, 0);
				// A non-stackable held item is eaten and its slot is cleared directly, which makes
				// room for the single leftover.
				if (!currentItem.IsStackable)
				{
					var currentItemStatuses =
						_foodService.GetStatusEffect(currentItem.Item.Id, currentItem.ItemDamage);
					_singleplayerPlayer.Eat(currentItem.Item.Id, currentItem.ItemDamage, currentItemStatuses);

					singleplayerPlayer.SingleplayerInventory[singleplayerPlayer.SingleplayerInventory.CurrentInventorySlot] =
						null;
					singleplayerPlayer.SingleplayerInventory.AddItemStackToInventory(changedItem);
					// Every main slot is reported because AddItemStackToInventory may have placed
					// the leftover in any of them.
					for (var i = 0; i < singleplayerPlayer.SingleplayerInventory.MainInventory.Length; i++)
					{
						indexes.Add(i);
						items.Add(
							EventServiceFactory.CreatePItemStack(singleplayerPlayer.SingleplayerInventory[i]));
					}
				}
				else if (singleplayerPlayer.SingleplayerInventory.FirstAvailableStackIndex(changedItem) != -1 ||
				         currentItem.StackSize == 1)
				{
					// This branch is reached when some slot can take the leftover, or when the
					// held stack is 1 so eating it empties its slot. For example, a stack of 3
					// with no room falls to the else branch and returns null without eating.
					ConsumeItem(indexes, items);
					singleplayerPlayer.SingleplayerInventory.AddItemStackToInventory(changedItem);
					for (var i = 0; i < singleplayerPlayer.SingleplayerInventory.MainInventory.Length; i++)
					{
						indexes.Add(i);
						items.Add(
							EventServiceFactory.CreatePItemStack(singleplayerPlayer.SingleplayerInventory[i]));
					}
				}
				else
				{
					return null;
				}
			}
			else
			{
				ConsumeItem(indexes, items);
			}

			// The inventory event is dispatched on the main thread using the lists built above.
			_threadController.AddTaskToMainThread(() => ProcessEventService.ProcessInventoryUpdatedEvent(indexes, items, false),
				false, TaskType.Default);
			return null;
		}

		/// <summary>
		/// Eats the held item with its status effects, removes one from the stack, and appends the
		/// held slot and its new state to the given lists. For example, a stack of 3 leaves 2 and
		/// reports its id, damage and count 2. A stack of 1 clears the slot and reports id 0 with
		/// count 0.
		/// </summary>
		protected void ConsumeItem(List<int> indexes,
			List<pItemStack> items)
		{
			var currentItem = _singleplayerPlayer.SingleplayerInventory.CurrentItem;
			var statusesForCurrentItem = _foodService.GetStatusEffect(currentItem.Item.Id, currentItem.ItemDamage);
			_singleplayerPlayer.Eat(currentItem.Item.Id, currentItem.ItemDamage, statusesForCurrentItem);
			var heldStackSize = currentItem.StackSize - 1;
			if (heldStackSize == 0)
			{
				_singleplayerPlayer.SingleplayerInventory.MainInventory[_singleplayerPlayer.SingleplayerInventory.CurrentInventorySlot] = null;
			}
			else
			{
				_singleplayerPlayer.SingleplayerInventory.MainInventory[_singleplayerPlayer.SingleplayerInventory.CurrentInventorySlot].DecreaseItemCount(1);
			}
			indexes.Add(_singleplayerPlayer.SingleplayerInventory.CurrentInventorySlot);
			items.Add(EventServiceFactory.CreatePItemStack(heldStackSize > 0 ? currentItem.Item.Id : 0,
				currentItem.ItemDamage, heldStackSize > 0 ? heldStackSize : 0, 0));
		}

		/// <summary>
		/// Adds the consume service to the base list so that the caller releases it together with
		/// this process.
		/// </summary>
		public override IList<IReleasable> Release()
		{
			var releasables = base.Release();
			releasables.Add(_singleplayerConsumeItemService);
			return releasables;
		}
	}
}
