/*
 * Adds milking to the feeding behaviour. When the held item is a bucket, one bucket is swapped for
 * a milk bucket. Any other held item goes to the base feeding logic, and an empty hand does
 * nothing. Apply returns false after milking and returns the base result only for non-bucket
 * items.
 */
using Planet.Model.Map.Item;
using Planet.Model.Singleplayer.Entity;
using Planet.Model.Singleplayer.Entity.Player;
using Planet.Service.Network;
using Planet.Tools.Map;
using protocol;
using System.Collections.Generic;
using Uniject.Interface;
using UnityEngine;
using Planet.Model.Singleplayer.TileEntity;

namespace Planet.Service.Singleplayer.EntityProcessor
{
	public class CowProcessor : FeedEntityProcessor
	{
		private IItemStackFactory _itemStackFactory;

		public CowProcessor(
			ISingleplayerPlayerHolder singleplayerPlayerHolder,
			IItemStackFactory itemStackFactory,
			IProcessEventService processEventService) 
			: base (singleplayerPlayerHolder, processEventService)
		{
			_itemStackFactory = itemStackFactory;
		}

		public override bool Apply(ISingleplayerEntity entity)
		{
			ItemStack item = SingleplayerPlayer.SingleplayerInventory.CurrentItem;
			if(item != null)
			{
				if (item.Item.Id == Items.BUCKET)
				{
					MilkingCow();
				}
				else
				{
					return base.Apply(entity);
				}
			}
			
			return false;
		}

		/// <summary>
		/// Clears the factory reference before the base clears the player and event service.
		/// </summary>
		public override IList<IReleasable> Release()
		{
			_itemStackFactory = null;
			return base.Release();
		}

		protected void MilkingCow()
		{
			ItemStack bucketOfMilk = _itemStackFactory.CreateItemStack(Items.MILK_BUCKET, 1, 0, 0);
			ItemStack item =  SingleplayerPlayer.SingleplayerInventory.CurrentItem;
			// Milking happens only if the inventory has room for a milk bucket (index not -1), or
			// if the bucket stack holds exactly one, so its slot frees up when used.
			if (SingleplayerPlayer.SingleplayerInventory.FirstAvailableStackIndex(bucketOfMilk) != -1 || item.StackSize == 1)
			{
				
				item.DecreaseItemCount(1);
				SingleplayerPlayer.SingleplayerInventory.AddItemStack(bucketOfMilk, 1);
				int i = 0;
				// After the swap, every main-inventory slot is reported in its own event, empty
				// ones included, with indexes counted from 0.
				foreach (ItemStack itemStack in SingleplayerPlayer.SingleplayerInventory.MainInventory)
				{
					ProcessEventService.ProcessInventoryUpdatedEvent(
						new List<int> { i },
						new List<pItemStack> { EventServiceFactory.CreatePItemStack(itemStack) },
						false
					);
					i++;
				}
			}
		}
	}
}
