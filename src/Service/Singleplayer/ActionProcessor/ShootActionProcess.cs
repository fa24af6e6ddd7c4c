/*
 * Turns a shoot action into a projectile launched from the player, with the projectile kind chosen
 * by the held item. The spawn point is moved half a block horizontally along the aim. A bow fires
 * an arrow that takes the damage value of the first arrow stack, and the bow loses one point of
 * durability. Eggs, splash potions and snowballs fire themselves, while a fishing rod goes to the
 * fishing service and creates no entity. After spawning, one item is taken from the first
 * main-inventory stack whose id and damage match, and each inventory change is reported as an
 * event.
 */
using Planet.Enums;
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Model.Singleplayer.Entity.Player;
using Planet.Service.Network;
using Planet.Service.Singleplayer.Physics;
using Planet.Tools;
using Planet.Tools.Map;
using protocol;
using System.Collections.Generic;
using UnityEngine;

namespace Planet.Service.Singleplayer.ActionProcessor
{
	public class ShootActionProcess : BaseActionProcess
	{
		private readonly IEntityPhysicsService _entityPhysicsService;
		private readonly ISingleplayerPlayer _singleplayerPlayer;
		private readonly IFishingService _fishingService;

		public ShootActionProcess(
			IProcessEventService processEventService,
			IEntityPhysicsService entityPhysicsService,
			ISingleplayerPlayerHolder singleplayerPlayerHolder,
			IFishingService fishingService
			)
			: base(processEventService)
		{
			_entityPhysicsService = entityPhysicsService;
			_singleplayerPlayer = singleplayerPlayerHolder.Player;
			_fishingService = fishingService;
		}

		public override List<Vector2i> Process(ProtoAction action)
		{
			var shootAction = action.Msg.shoot_action;
			var projectilePosition = Chunk.ToWorldPosition(shootAction.projectile_position);
			Vector3 vector = new Vector3(shootAction.vector.x, shootAction.vector.y, shootAction.vector.z);
			Quaternion quaternion = Quaternion.LookRotation(vector.normalized);
			// The rotation turns forward into the normalized aim, so this is the unit aim vector.
			// It is then halved and flattened, for example aim (0,1,1) becomes (0,0.707,0.707),
			// then (0,0.354,0.354), then the offset (0,0,0.354).
			Vector3 vector2 = (quaternion * Vector3.forward);
			vector2 *= 0.5f;
			vector2.y = 0f;
			projectilePosition += vector2;

			var entityType = EntityType.Unknown;
			var itemId = 0;
			var itemDamage = 0;

			if (_singleplayerPlayer.SingleplayerInventory.CurrentItem.Item.Id == Items.BOW)
			{
				itemId = (int)Items.ARROW;

				// Only the first non-null arrow stack sets itemDamage, and the removal loop below
				// matches on that same value, so the arrow that is taken has the damage of the
				// arrow that was spawned.
				for (int i = 0; i < _singleplayerPlayer.SingleplayerInventory.MainInventory.Length; i++)
				{
					if ((_singleplayerPlayer.SingleplayerInventory.MainInventory[i] != null) && (_singleplayerPlayer.SingleplayerInventory.MainInventory[i].Item.Id == Items.ARROW))
					{
						itemDamage = _singleplayerPlayer.SingleplayerInventory.MainInventory[i].ItemDamage;
						break;
					}
				}

				entityType = EntityType.Arrow;
				_singleplayerPlayer.SingleplayerInventory.CurrentItem.DamageItem(1);
				// The last argument tells listeners whether the bow is now marked for removal
				// after this durability loss.
				ProcessEventService.ProcessInventoryUpdatedEvent(new List<int> { _singleplayerPlayer.SingleplayerInventory.CurrentInventorySlot }, new List<pItemStack> { EventServiceFactory.CreatePItemStack(_singleplayerPlayer.SingleplayerInventory.CurrentItem) }, _singleplayerPlayer.SingleplayerInventory.CurrentItem.NeedToRemove);
			}
			else if (_singleplayerPlayer.SingleplayerInventory.CurrentItem.Item.Id == Items.EGG)
			{
				entityType = EntityType.Egg;
				itemId = (int)Items.EGG;
			}
			else if (_singleplayerPlayer.SingleplayerInventory.CurrentItem.Item.Id == Items.SPLASH_POTION)
			{
				entityType = EntityType.SplashPotion;
				itemId = (int)Items.SPLASH_POTION;
				// The held potion's damage value goes both into CreateSplashPotion and into the
				// id-and-damage match that removes one potion below.
				itemDamage = _singleplayerPlayer.SingleplayerInventory.CurrentItem.ItemDamage;
			}
			else if (_singleplayerPlayer.SingleplayerInventory.CurrentItem.Item.Id == Items.SNOW_BALL)
			{
				entityType = EntityType.Snowball;
				itemId = (int)Items.SNOW_BALL;
			}
			else if (_singleplayerPlayer.SingleplayerInventory.CurrentItem.Item.Id == Items.FISHING_ROD)
			{
				// The rod leaves through an early return, so no entity is spawned and no inventory
				// item is consumed.
				_fishingService.UpdateFishingRodState(projectilePosition, vector, quaternion.eulerAngles);

				return null;
			}

			// This is reached when the held item matches none of the branches above.
			if (entityType == EntityType.Unknown)
			{
				SLogger.LogError(SLogger.LogComponents.Errors, "Unsupported entity type");
				return null;
			}

			if (_singleplayerPlayer.SingleplayerInventory.CurrentItem.Item.Id == Items.SPLASH_POTION)
			{
				// A splash potion gets 0.35 of the aim vector as its velocity. Arrows and thrown
				// items get the full vector, plus yaw (euler y) and pitch (euler x).
				_entityPhysicsService.CreateSplashPotion(itemDamage, projectilePosition, vector * 0.35F, _singleplayerPlayer.Id);
			}
			else if (itemId == Items.ARROW)
			{
				_entityPhysicsService.CreateSingleplayerArrow(itemDamage, entityType, projectilePosition, vector, quaternion.eulerAngles.y, quaternion.eulerAngles.x, _singleplayerPlayer.Id, false);
			}
			else
			{
				_entityPhysicsService.CreateThrowingEntity(entityType, projectilePosition, vector, quaternion.eulerAngles.y, quaternion.eulerAngles.x, _singleplayerPlayer.Id, false);
			}

			var mainInventory = _singleplayerPlayer.SingleplayerInventory.MainInventory;

			// At most one item is removed, from the first stack whose id and damage both match.
			// For a bow shot this is an arrow stack, not the bow, and the removal flag sent is
			// always false.
			for (var i = 0; i < mainInventory.Length; i ++)
			{
				if ((mainInventory[i] != null) && (mainInventory[i].Item.Id == itemId) && (mainInventory[i].ItemDamage == itemDamage))
				{
					mainInventory[i].DecreaseItemCount(1);
					ProcessEventService.ProcessInventoryUpdatedEvent(
							new List<int> { i },
							new List<pItemStack> { EventServiceFactory.CreatePItemStack(mainInventory[i]) },
							false
					);
					break;
				}
			}

            return null;
		}
	}
}
