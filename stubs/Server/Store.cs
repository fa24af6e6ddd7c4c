// The shop on the multiplayer stand-in: what coins buy (a skin pack's skins and items, listed in the settings'
// old_products), buying one (the coins are taken and a bought item goes to the survival inventory, or it fails
// when the coins are short or the inventory has no room), the rewarded tasks with their coins and links, and the
// daily bonus (its days, listed as the settings' daily bonus shop, and one a day at login).
// In-app coin packs are not answered: the game's billing never pays here, so it never asks.
using System;
using System.Collections.Generic;
using System.Linq;
using protocol;

namespace Server {
	public partial class GameServer {
		public const int DailyBonusShopId = 1;
		static readonly int[] s_DailyBonus = { 10, 20, 30, 40, 50, 60, 100 };
		const int MaxStack = 64;

		// A skin pack with three skins, and two items. The types are the numbers the game's store reads: a pack is
		// OldProductType.Skin, a skin OldProductType.SkinTrial (see OldProductType).
		static readonly pOldProduct[] s_Products = {
			new pOldProduct { id = 1000, key = "Heroes", type = OldProductType.Skin, price = 100 },
			new pOldProduct { id = 1001, parent_id = 1000, key = "Pirate", type = OldProductType.SkinTrial, price = 50 },
			new pOldProduct { id = 1002, parent_id = 1000, key = "Robo", type = OldProductType.SkinTrial, price = 80 },
			new pOldProduct { id = 1003, parent_id = 1000, key = "Queen", type = OldProductType.SkinTrial, price = 500 },
			new pOldProduct { id = 2001, key = "Torch", type = OldProductType.Decoration, price = 2, item = new pItem { type = 50 } },
			new pOldProduct { id = 2002, key = "Glass", type = OldProductType.Decoration, price = 5, item = new pItem { type = 20 } },
		};

		// The settings' part of the shop: the catalogue and the daily bonus shop.
		void StoreSettings (pProtocolSettings settings)
		{
			settings.old_products.AddRange (s_Products);
			settings.dailyBonusShopId = DailyBonusShopId;
		}

		// The rewarded tasks, with their coins and the link the game opens for them. The types are the numbers the
		// game's store reads (see RewardStoreItemType): a rewarded video, visiting the community site and subscribing
		// to the channel. The links are under .example, which no real host is.
		static readonly pPayableTask[] s_Tasks = {
			new pPayableTask { type = (pPayableTaskType)1, reward_coins = 10 },
			new pPayableTask { type = (pPayableTaskType)7, reward_coins = 20, url = "https://community.blocks.example/" },
			new pPayableTask { type = (pPayableTaskType)6, reward_coins = 30, url = "https://videos.blocks.example/channel" },
		};

		// A new account: its first daily bonus is due a day after it registers, and it has every rewarded task to do.
		static void NewAccount (Account account)
		{
			account.NextBonus = DateTime.UtcNow.AddDays (1);
			foreach (pPayableTask task in s_Tasks)
				account.Tasks[task.type] = task;
		}

		[On (pMessage.Type.PURCHASE_ACTION)]
		void Purchase (Session session, pMessage message)
		{
			Account account = session.Account;
			pOldPurchaseAction action = message.old_purchase_action;
			pOldProduct product = s_Products.FirstOrDefault (p => p.id == action.product_id);
			if (account == null)
				return;
			bool item = product != null && product.type == OldProductType.Decoration;
			int amount = item ? Math.Max (1, action.amount) : 0, space = item ? InventorySpace (account, product.item) : 0;
			long cost = product == null ? 0 : item ? product.price * amount : product.price;
			ActionError? error = product == null ? ActionError.ITEM_NOT_FOUND
				: account.Purchases.Contains (product.id) ? ActionError.INVALID_REQUEST
				: account.Coins < cost ? (item ? ActionError.NotEnoughResources : ActionError.LowBalanceForExchange)
				: space < amount ? ActionError.InventorySpaceExceeded : (ActionError?)null;
			if (error != null) {
				Send (session, new pMessage { type = pMessage.Type.OLD_PURCHASE_FAILED_EVENT, old_purchase_failed_event = new pOldPurchaseFailedEvent { error_code = error.Value, product_id = action.product_id, available_inventory_space = space } });
				return;
			}
			account.Coins -= cost;
			if (!item)
				account.Purchases.Add (product.id);
			Send (session, new pMessage { type = pMessage.Type.OLD_PURCHASE_SUCCEEDED_EVENT, old_purchase_succeeded_event = new pOldPurchaseSucceededEvent { product_id = product.id } });
			if (item)
				Send (session, new pMessage { type = pMessage.Type.INVENTORY_UPDATED_EVENT, inventory_updated_event = AddToInventory (account, product.item, amount) });
			AccountUpdated (session);
		}

		// How many of the item the main inventory (its first 36 slots) still takes: the room left on its stacks and
		// a full stack in each empty slot.
		static int InventorySpace (Account account, pItem item)
		{
			return account.Inventory.Take (36).Sum (s => s.item.type == 0 ? MaxStack : SameItem (s.item, item) ? Math.Max (0, MaxStack - s.size) : 0);
		}

		// Fills the item's stacks first, then empty slots, and gives the slots changed.
		static pInventoryUpdatedEvent AddToInventory (Account account, pItem item, int amount)
		{
			var updated = new pInventoryUpdatedEvent ();
			for (int pass = 0; pass < 2; pass++)
				for (int slot = 0; slot < 36 && amount > 0; slot++) {
					pItemStack stack = account.Inventory[slot];
					if (pass == 0 ? !SameItem (stack.item, item) || stack.size >= MaxStack : stack.item.type != 0)
						continue;
					if (stack.item.type == 0)
						stack.item = new pItem { type = item.type, metadata = item.metadata, rgb = item.rgb };
					int added = Math.Min (amount, MaxStack - stack.size);
					stack.size += added;
					amount -= added;
					updated.slot.Add (slot);
					updated.item_stack.Add (stack);
				}
			return updated;
		}

		static bool SameItem (pItem a, pItem b)
		{
			return a.type == b.type && a.metadata == b.metadata && a.rgb == b.rgb;
		}

		[On (pMessage.Type.REWARD_TASK_ACTION)]
		void RewardTask (Session session, pMessage message)
		{
			Account account = session.Account;
			pPayableTaskType type = message.reward_task_action.task_type;
			pPayableTask task;
			if (account == null)
				return;
			if (!account.Tasks.TryGetValue (type, out task)) {
				ActionFailed (session, message, ActionError.DuplicateRewardActivity);
				return;
			}
			account.Tasks.Remove (type);
			account.Coins += task.reward_coins;
			Send (session, new pMessage { type = pMessage.Type.REWARD_TASK_SUCCEEDED_EVENT, reward_task_succeeded_event = new pRewardTaskSucceededEvent { reward_coins = task.reward_coins } });
			AccountUpdated (session);
		}

		[On (pMessage.Type.GET_SHOP_DATA_ACTION)]
		void GetShopData (Session session, pMessage message)
		{
			var shop = new pShopDataEvent { shop_id = message.get_shop_data_action.shop_id };
			if (shop.shop_id == DailyBonusShopId)
				shop.shop.AddRange (s_DailyBonus.Select (coins => new pShopItem { quantity = coins }));
			Send (session, new pMessage { type = pMessage.Type.SHOP_DATA_EVENT, shop_data_event = shop });
		}

		// At login, once a day: the next day's bonus in coins; after the last day the days start again.
		void DailyBonus (Session session)
		{
			Account account = session.Account;
			if (DateTime.UtcNow < account.NextBonus)
				return;
			int amount = s_DailyBonus[account.BonusProgress % s_DailyBonus.Length];
			account.BonusProgress = account.BonusProgress % s_DailyBonus.Length + 1;
			account.NextBonus = DateTime.UtcNow.AddDays (1);
			account.Coins += amount;
			Send (session, new pMessage { type = pMessage.Type.BONUS_GRANTED_EVENT, bonus_granted_event = new pBonusGrantedEvent { type = pBonusType.Daily, amount = amount } });
			AccountUpdated (session);
		}
	}
}
