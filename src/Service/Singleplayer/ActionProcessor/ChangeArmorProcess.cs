/*
 * Moves an item between the main inventory and the armor slots for a change-armor action, then
 * sends the player's new total armor value. Slot numbers below 36 address the main inventory.
 * Slots 36 and above address ArmorInventory at slot minus 36, and the same offset is added back in
 * the events sent to the client. Every path returns null, because no chunk is altered.
 */
using System.Collections.Generic;
using Planet.Enums;
using Planet.Model.Map.Item;
using Planet.Model.Map.Item.Data;
using Planet.Model.Singleplayer.Entity.Player;
using Planet.Service.Network;
using Planet.Tools.Map;
using protocol;

namespace Planet.Service.Singleplayer.ActionProcessor
{
	public class ChangeArmorProcess : BaseActionProcess
	{
		private readonly ISingleplayerPlayer _singleplayerPlayer;

		public ChangeArmorProcess(ISingleplayerPlayerHolder singleplayerPlayerHolder, IProcessEventService processEventService)
			: base(processEventService)
		{
			_singleplayerPlayer = singleplayerPlayerHolder.Player;
		}

		public override List<Vector2i> Process(ProtoAction action)
		{
			var msg = action.Msg.change_armor_action;
			var srcSlot = msg.source_slot;
			// For example, source_slot 38 reads ArmorInventory[2], while source_slot 5 reads
			// MainInventory[5].
			var itemStack = srcSlot < 36
				? _singleplayerPlayer.SingleplayerInventory.MainInventory[srcSlot]
				: _singleplayerPlayer.SingleplayerInventory.ArmorInventory[srcSlot - 36];
			if (srcSlot < 36)
			{
				// The source slot is reported empty before the armor slot is known; on a swap, a
				// later event refills it with the displaced piece.
				ProcessEventService.ProcessInventoryUpdatedEvent(new List<int> {srcSlot},
					new List<pItemStack> {EventServiceFactory.CreatePItemStack(0, 0, 0, 0)}, false);
				_singleplayerPlayer.SingleplayerInventory.MainInventory[srcSlot] = null;
				int armorSlot;
				// The two head items go straight to the helmet slot; any other item must be an
				// ItemArmor, or the cast throws InvalidCastException.
				if (itemStack.Item.Id == (short) Item.ItemType.BlockHead ||
				    itemStack.Item.Id == (short) Item.ItemType.HeadCarved)
				{
					armorSlot = (int) ArmorType.Helmet;
				}
				else
				{
					var item = (ItemArmor) itemStack.Item;
					armorSlot = (int) item.Type;
				}
				if (_singleplayerPlayer.SingleplayerInventory.ArmorInventory[armorSlot] == null)
				{
					_singleplayerPlayer.SingleplayerInventory.ArmorInventory[armorSlot] = itemStack;
					ProcessEventService.ProcessInventoryUpdatedEvent(new List<int> {armorSlot + 36},
						new List<pItemStack> {EventServiceFactory.CreatePItemStack(itemStack)}, false);
				}
				else
				{
					// When the armor slot is occupied, the worn piece is swapped into the main
					// slot the equipped item came from.
					var itemFromArmorSlot = _singleplayerPlayer.SingleplayerInventory.ArmorInventory[armorSlot];
					_singleplayerPlayer.SingleplayerInventory.MainInventory[srcSlot] = itemFromArmorSlot;
					ProcessEventService.ProcessInventoryUpdatedEvent(new List<int> {srcSlot},
						new List<pItemStack> {EventServiceFactory.CreatePItemStack(itemFromArmorSlot)}, false);

					_singleplayerPlayer.SingleplayerInventory.ArmorInventory[armorSlot] = itemStack;
					ProcessEventService.ProcessInventoryUpdatedEvent(new List<int> {armorSlot + 36},
						new List<pItemStack> {EventServiceFactory.CreatePItemStack(itemStack)}, false);
				}
			}
			else
			{
				var firstEmptyStackIndex = _singleplayerPlayer.SingleplayerInventory.FirstEmptyStackIndex;
				// With no empty main slot, the armor stays on and nothing is sent, not even the
				// armor update.
				if (firstEmptyStackIndex == -1)
				{
					return null;
				}
				_singleplayerPlayer.SingleplayerInventory.ArmorInventory[srcSlot - 36] = null;
				_singleplayerPlayer.SingleplayerInventory.MainInventory[firstEmptyStackIndex] = itemStack;
				ProcessEventService.ProcessInventoryUpdatedEvent(new List<int> {srcSlot, firstEmptyStackIndex},
					new List<pItemStack>
					{EventServiceFactory.CreatePItemStack(0, 0, 0, 0), EventServiceFactory.CreatePItemStack(itemStack)},
					false);
			}
			ProcessEventService.ProcessMyPlayerUpdatedEvent(new pPlayer
			{
				armor_points = _singleplayerPlayer.SingleplayerInventory.TotalArmorValue
			});
			return null;
		}
	}
}
