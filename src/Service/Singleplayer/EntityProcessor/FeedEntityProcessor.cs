/*
 * Base entity processor for feeding and taming. Apply sends an untamed tameable entity to the
 * taming path; otherwise it feeds a hungry ageable animal when the held item is a breeding item.
 * Both successful paths consume one held item through DecreaseItem, which reports the current slot
 * with its NeedToRemove flag. They then send a map entity update, which carries the owner id after
 * taming and the hunger state after feeding. Release drops the player and event-service
 * references.
 */
using Planet.Model.Map;
using Planet.Model.Singleplayer.Entity;
using Planet.Model.Singleplayer.Entity.Player;
using Planet.Service.Network;
using Planet.Tools.Map;
using protocol;
using System.Collections.Generic;
using Planet.Model.Map.Item;
using Uniject.Interface;
using UnityEngine;

namespace Planet.Service.Singleplayer.EntityProcessor
{
	public class FeedEntityProcessor : IEntityProcessor, IReleasable
	{
		protected IProcessEventService ProcessEventService;
		protected ISingleplayerPlayer SingleplayerPlayer;

		public FeedEntityProcessor(
			ISingleplayerPlayerHolder singleplayerPlayerHolder,
			IProcessEventService processEventService)
		{
			SingleplayerPlayer = singleplayerPlayerHolder.Player;
			ProcessEventService = processEventService;
		}

		public virtual bool Apply(ISingleplayerEntity entity)
		{
			// A hard cast throws InvalidCastException for an entity that is not IAgeableEntity, so
			// the null check below catches only a null entity.
			IAgeableEntity animal = (IAgeableEntity)entity;
			ITameableEntity tameEntity = entity as ITameableEntity;
			if (tameEntity != null && !tameEntity.Tame.IsTamed)
			{
				// An untamed tameable entity always returns the taming result here and never
				// reaches breeding, even when the held item is not a taming item.
				return FeedAnimal(tameEntity);
			}

			if (animal != null)
			{
				// Feeding needs three things: a held item, a hungry animal, and an item the animal
				// accepts for breeding.
				if (SingleplayerPlayer.SingleplayerInventory.CurrentItem != null && animal.Breeding.IsHunger && animal.Breeding.IsBreedingItem(SingleplayerPlayer.SingleplayerInventory.CurrentItem))
				{
					return FeedAnimal(animal);
				}
			}
			return false;
		}

		public virtual IList<IReleasable> Release()
		{
			SingleplayerPlayer = null;
			ProcessEventService = null;
			// Returns an empty list, so there are no child releasables to release.
			return new List<IReleasable>();
		}

		protected virtual bool FeedAnimal(ITameableEntity tameableEntity)
		{
			ItemStack item = SingleplayerPlayer.SingleplayerInventory.CurrentItem;

			if (tameableEntity.Tame.IsTamingItem(item))
			{
				// The entity is tamed to this player before the item is consumed and the update is
				// built.
				tameableEntity.Tame.Tame(SingleplayerPlayer);
                DecreaseItem();

				Vector3 position = Chunk.ToLocalPosition(tameableEntity.ChunkPosition, tameableEntity.Position);
				pMapEntityUpdatedEvent updateEvent = EventServiceFactory.CreateMapEntityUpdatedEvent(
						tameableEntity.Id,
						tameableEntity.SingleplayerEntityType,
						tameableEntity.ChunkPosition,
						position,
						tameableEntity.GetCurrentRotationY(),
						0,
						false);
				// The owner id is set on the event after it is built, so listeners receive the new
				// owner.
				updateEvent.entity.owner_id = SingleplayerPlayer.Id;
				ProcessEventService.ProcessMapEntityUpdatedEvent(updateEvent);
				return true;
			}

			return false;
		}

		protected virtual bool FeedAnimal(IAgeableEntity animalEntity)
		{
			ItemStack item = SingleplayerPlayer.SingleplayerInventory.CurrentItem;
			// Breeding.Eat decides whether the item is accepted. On false, nothing is consumed or
			// sent.
			if (animalEntity.Breeding.Eat(item))
			{
                DecreaseItem();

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
				ProcessEventService.ProcessMapEntityUpdatedEvent(updateEvent);
				return true;
			}

			return false;
		}

		private void DecreaseItem()
		{
			ItemStack item = SingleplayerPlayer.SingleplayerInventory.CurrentItem;

			// Takes one item from the current stack and passes NeedToRemove so the slot can be
			// cleared when the stack runs out.
			item.DecreaseItemCount(1);
			ProcessEventService.ProcessInventoryUpdatedEvent(
				new List<int> { SingleplayerPlayer.SingleplayerInventory.CurrentInventorySlot },
				new List<pItemStack> { EventServiceFactory.CreatePItemStack(item) },
				item.NeedToRemove
			);
		}
	}
}
