/*
 * Lets the player sleep in a bed and respawn beside it. A bed click is refused with a message when
 * a live aggressive mob nearby can see the player, or when it is not sleeping time. Otherwise
 * input is disabled, time is paused, the bed becomes the spawn and the screen fades in, after
 * which OnFadeIn moves the clock forward and restores input and time. Breaking a bed clears the
 * spawn. Initialize must supply the player before any handler or GetCorrectedSpawnPosition runs,
 * since all of them use it.
 */
using System.Collections.Generic;
using Planet.Controller.Game.HUD.Notifications;
using Planet.Enums;
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Model.Map.Block.Data;
using Planet.Model.Singleplayer.Entity;
using Planet.Model.Singleplayer.Entity.Player;
using Planet.Service.Singleplayer.Physics;
using Planet.Service.Tools;
using Planet.Service.UserInput;
using Planet.Tools.Map;
using Planet.View;
using Uniject.Interface;
using UnityEngine;

namespace Planet.Service.Singleplayer
{
	public class BedService : IBedService {

		#region private fields

		private readonly BedBlock _bedBlock;
		private readonly IEntityPhysicsService _entityPhysicsService;
		private readonly IMap _map;
		private readonly INotificationsController _notificationsController;
		private readonly IScreenFader _screenFader;
		private readonly IUserInputService _userInputService;
		private ISurvivalSingleplayerPlayer _singleplayerPlayer;
		private readonly IToolsService _toolsService;

		#endregion

		#region constructors

		public BedService(
			IBlockSet blockSet,
			IMap map,
			IEntityPhysicsService entityPhysicsService,
			IToolsService toolsService,
			IScreenFader screenFader,
			IUserInputService userInputService,
			INotificationsController notificationsController) {

			_map = map;
			_entityPhysicsService = entityPhysicsService;
			_toolsService = toolsService;
			_screenFader = screenFader;
			_userInputService = userInputService;
			_notificationsController = notificationsController;
			_bedBlock = blockSet[BlockFactory.BedBlockId] as BedBlock;
			// With no BedBlock under the bed id, no handlers are attached, so clicks and breaks
			// are not handled here.
			if (_bedBlock == null) {
				return;
			}

			_bedBlock.OnBlockClicked += BlockClickedHandler;
			_bedBlock.OnBroken += BlockBrokenHandler;
		}

		#endregion

		#region public methods

		public Vector3 GetCorrectedSpawnPosition()
		{
			// Reads SpawnPosition.Value, so a spawn must be set before this is called.
			var spawnBlockPosition = Vector3i.Round(_singleplayerPlayer.SpawnPosition.Value);
			var positionsToCheck = new HashSet<Vector3i>();
			AddNeighbourBlocks(positionsToCheck, spawnBlockPosition);
			var bedBlockData = _map.GetBlockData(spawnBlockPosition);
			// When the spawn block is a bed, its second half is found from the block's data and
			// that half's neighbours are added too; the HashSet drops positions shared by both
			// halves.
			if (bedBlockData.Id == BlockFactory.BedBlockId)
			{
				spawnBlockPosition += Vector3i.Round(_bedBlock.GetSecondBlockDirection(bedBlockData.Data));
				AddNeighbourBlocks(positionsToCheck, spawnBlockPosition);
			}
			Vector3i? resultPosition = null;
			foreach (var position in positionsToCheck)
			{
				if(_map.CollidedWithBlocks(_singleplayerPlayer.BoundingBox.Copy().TranslateEntityBB(position)))
				{
					continue;
				}
				// Keeps the free candidate whose Y is nearest the spawn Y. With spawn Y 64, a free
				// spot at 64 beats one at 65, and on a tie the one met first in set order stays.
				if (resultPosition != null && Mathf.Abs(position.Y - spawnBlockPosition.Y) >=
					Mathf.Abs(resultPosition.Value.Y - spawnBlockPosition.Y))
				{
					continue;
				}
				resultPosition = position;
			}

			// With no free neighbour, falls back to the player's own correction of the raw spawn
			// position.
			return resultPosition != null ? resultPosition.Value : _singleplayerPlayer.GetCorrectedPosition(_singleplayerPlayer.SpawnPosition.Value);
		}

		public void Initialize(ISurvivalSingleplayerPlayer singleplayerPlayer)
		{
			_singleplayerPlayer = singleplayerPlayer;
		}

		public IList<IReleasable> Release()
		{
			_bedBlock.OnBlockClicked -= BlockClickedHandler;
			_bedBlock.OnBroken -= BlockBrokenHandler;
			return new List<IReleasable>();
		}

		#endregion

		#region private methods

		private void BlockBrokenHandler()
		{
			_singleplayerPlayer.SpawnPosition = null;
		}

		private void BlockClickedHandler(Vector3i bedPosition)
		{
			if (IsEnemyNearby(bedPosition))
			{
				_notificationsController.ShowTopLabelMessage(LangResources.Messages.YouCantSleepMonstersNearby);
				return;
			}

			if (_toolsService.TimeController.IsSleepingTime == false)
			{
				_notificationsController.ShowTopLabelMessage(LangResources.Messages.YouCanOnlySleepAtNight);
				return;
			}

			_userInputService.Disable();
			_toolsService.TimeController.PauseTime();
			// The spawn is recorded before the fade starts, while the time jump waits for
			// OnFadeIn.
			_singleplayerPlayer.SpawnPosition = bedPosition;
			_screenFader.Show(true, 3f, OnFadeIn);
		}

		private void AddNeighbourBlocks(HashSet<Vector3i> hashSet, Vector3i position)
		{
			for (int i = 0; i < Vector3i.Directions.Length; i++)
			{
				hashSet.Add(position + Vector3i.Directions[i]);
			}
		}

		private bool IsBlockFree(Vector3i position)
		{
			Model.Map.Block.Block block = _map.GetBlock(position);
			return block == null || block.IsSolid == false;
		}

		private bool IsEnemyNearby(Vector3i bedPosition) {
			var bed = _map.GetBlockData(bedPosition);
			var boundingBox = _bedBlock.GetCollisionBoundingBox(bed, bedPosition, _map);
			// Searches the bed's collision box grown by 16, 10 and 16 along X, Y and Z; only mobs
			// that are alive and can see the player prevent sleep.
			var entitiesNearby = _entityPhysicsService.GetEntitiesWithinAABB(typeof(AggresiveMob), boundingBox.Expand(16, 10, 16), false);
			for (var i = 0; i < entitiesNearby.Count; i++)
			{
				var entity = entitiesNearby[i] as Mob;
				if (entity != null && entity.IsAlive && entity.EntitySenses.CanSee(_singleplayerPlayer)) {
					return true;
				}
			}

			return false;
		}

		private void OnFadeIn()
		{
			long ticks;
			// The clock moves by 23458 minus the current day ticks: with Ticks 50000 and DayTicks
			// 14000, Init gets 59458.
			ticks = 23458 - _toolsService.TimeController.DayTicks;
			ticks += _toolsService.TimeController.Ticks;
			_toolsService.TimeController.Init(ticks);
			_userInputService.Enable();
			_toolsService.TimeController.ResumeTime();
			_screenFader.Show(false, 0.5f);
		}

		#endregion

	}
}
