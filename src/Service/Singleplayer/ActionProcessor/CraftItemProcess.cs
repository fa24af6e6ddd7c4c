/*
 * Crafts a recipe from a craft-item action. It validates the recipe, removes the ingredients from
 * the main inventory, adds the result and reports each change to the client. A validation failure
 * sends a crafting-failed event with an error code and changes nothing. Success ends with a
 * crafting-succeeded event. Process always returns null, because no chunk is affected.
 */
using System.Collections.Generic;
using Planet.Controller;
using Planet.Model.Craft;
using Planet.Model.Map.Item;
using Planet.Model.Network.Protobuf;
using Planet.Model.Singleplayer.Entity.Player;
using Planet.Service.Network;
using Planet.Tools.Map;
using protocol;

namespace Planet.Service.Singleplayer.ActionProcessor
{
	public class CraftItemProcess : BaseActionProcess
	{
		private readonly ICraftRecipesService _craftRecipesService;
		private readonly ISingleplayerPlayer _singleplayerPlayer;
		private readonly IProtoEventFactory _protoEventFactory;

		public CraftItemProcess(IProcessEventService processEventService, ICraftRecipesService craftRecipesService,
			ISingleplayerPlayerHolder singleplayerPlayerHolder, IProtoEventFactory protoEventFactory) : base(processEventService)
		{
			_craftRecipesService = craftRecipesService;
			_singleplayerPlayer = singleplayerPlayerHolder.Player;
			_protoEventFactory = protoEventFactory;
		}

		public override List<Vector2i> Process(ProtoAction action)
		{
			var msg = action.Msg.craft_item_action;
			var recipe = _craftRecipesService.GetRecipeById(msg.recipe_id);
			var craftErrorCode = GetCraftError(recipe);
			if (craftErrorCode.HasValue)
			{
				_protoEventFactory.Create(CreateCraftingFailedEvent(craftErrorCode.Value)).ProcessEvent(ProcessEventService);
				return null;
			}

			// Each component is passed as a Clone instead of the recipe's own stack, and
			// CheckMetadata is forwarded to decide whether metadata must match.
			for (var i = 0; i < recipe.Components.Length; i++)
			{
				_singleplayerPlayer.SingleplayerInventory.RemoveItemStackFromInventory(recipe.Components[i].Clone(),
					recipe.CheckMetadata);
			}
			var slotIdx = new List<int>();
			var protoSlot = new List<pItemStack>();
			var items = _singleplayerPlayer.SingleplayerInventory.MainInventory;
			// Stacks flagged NeedToRemove after removal are cleared, and every main slot is
			// reported in one event.
			for (var i = 0; i < items.Length; i++)
			{
				if (items[i] != null && items[i].NeedToRemove)
				{
					items[i] = null;
				}
				slotIdx.Add(i);
				protoSlot.Add(EventServiceFactory.CreatePItemStack(items[i]));
			}

			ProcessEventService.ProcessInventoryUpdatedEvent(slotIdx, protoSlot, false);

			// The returned indices are the slots that received the result. Each is reported with
			// the result's id and damage and the slot's current count, or 0 if the slot is empty.
			var invIdx = _singleplayerPlayer.SingleplayerInventory.AddItemStackToInventory(
				recipe.CraftingResult);

			for (var i = 0; i < invIdx.Count; i++)
			{
				var count = _singleplayerPlayer.SingleplayerInventory[invIdx[i]] != null ? _singleplayerPlayer.SingleplayerInventory[invIdx[i]].StackSize : 0;
				ProcessEventService.ProcessInventoryUpdatedEvent(
					new List<int> {invIdx[i]},
					new List<pItemStack>
					{
						EventServiceFactory.CreatePItemStack(recipe.CraftingResult.Item.Id,
							recipe.CraftingResult.ItemDamage, count, 0)
					}, false);
			}

			ProcessEventService.ProcessCraftingSucceededEvent();
			return null;
		}

		/// <summary>
		/// Wraps the error code in a CRAFTING_FAILED_EVENT message for the event factory.
		/// </summary>
		static pMessage CreateCraftingFailedEvent(ActionError result)
		{
			var protoMsg = new pMessage
			{
				type = pMessage.Type.CRAFTING_FAILED_EVENT,
				crafting_failed_event = new pCraftingFailedEvent
				{
					error_code = result
				}
			};
			return protoMsg;
		}

		/// <summary>
		/// Ingredients are checked before free space, so a recipe that fails both checks reports
		/// ItemsForCraftingNotFound. Null means the recipe can be crafted.
		/// </summary>
		private ActionError? GetCraftError(IRecipe recipe)
		{
			if (!recipe.CanBeCrafted(_singleplayerPlayer.SingleplayerInventory.InventoryController))
			{
				return ActionError.ItemsForCraftingNotFound;
			}
			if (!_singleplayerPlayer.SingleplayerInventory.InventoryController.CanPutToInventory(recipe.CraftingResult))
			{
				return ActionError.NotEnoughFreePlaceInInventoryForCrafting;
			}
			return null;
		}
	}
}
