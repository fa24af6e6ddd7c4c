/*
 * Keeps the client's list of rented chunks in step with server updates, schedules local expiry
 * notifications, and asks the server to rent or renew bonus chunks on its own. A server push
 * through RentedChunksUpdated rebuilds the model and then reschedules notifications; saving
 * options also reschedules them. Building on a free chunk, or starting to dig in one, either rents
 * it as a bonus chunk while under the bonus limit or stores a rent suggestion and raises
 * ChunkRentSuggestion. Moving into a new chunk requests renewal of nearby bonus chunks, each at
 * most once until Release, which unsubscribes every handler, clears state and resets the model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Planet.Controller;
using Planet.Controller.Entity;
using Planet.Controller.Game;
using Planet.Enums;
using Planet.Enums.Thread;
using Planet.Model.Map;
using Planet.Model.RentChunk;
using Planet.NotificationService;
using Planet.Service.Network;
using Planet.Service.Options;
using Planet.Service.Tools;
using Planet.Tools;
using Planet.Tools.Map;
using Planet.View.Entity;
using protocol;
using Uniject.Interface;
using UnityEngine;

namespace Planet.Service.RentChunk
{
	public class RentChunkService : IRentChunkService
	{
		/// <summary>
		/// Minimum gap, in minutes, between an exact-time expiry notification and any time already
		/// scheduled; chunks with 100 and 120 minutes left share one notification, since |100 -
		/// 120| = 20 &lt; 30.
		/// </summary>
		private const int MinMinutesBetweenNotifications = 30;
		/// <summary>
		/// Bonus chunk positions that already had a renew request sent; only Release clears it, so
		/// each position is requested once per service lifetime.
		/// </summary>
		private readonly List<Vector2i> _bonusChunksRequestedForRenew;
		private readonly IPlayerController _playerController;
		private readonly IProcessActionService _processActionService;
		private readonly IRentChunkModel _rentChunkModel;
		private readonly IThreadController _threadController;
		private readonly IToolsService _toolsService;
		private readonly IProcessEventService _processEventService;
		private readonly IOptionsService _optionsService;
		private readonly IBlockInteractionController _blockInteractionController;
		/// <summary>
		/// Starts at int.MaxValue so the first block-changing move always counts as entering a new
		/// chunk and triggers the renewal scan.
		/// </summary>
		private Vector2i _previousPlayerChunkPosition = new Vector2i(int.MaxValue, int.MaxValue);
		public event Action<IRentedChunk, bool> ChunkExpiring;
		public event Action Updated;
		public event Action ChunkRentSuggestion;

		public RentChunkService(IRentChunkModel rentChunkModel, IPlayerController player, IProcessActionService processActionService,
			IToolsService toolsService, IThreadController threadController, IProcessEventService processEventService, IOptionsService optionsService, IBlockInteractionController blockInteractionController)
		{
			_bonusChunksRequestedForRenew = new List<Vector2i>();

			_optionsService = optionsService;
			_threadController = threadController;
			_playerController = player;
			_rentChunkModel = rentChunkModel;
			_processActionService = processActionService;
			_toolsService = toolsService;
			_processEventService = processEventService;
			_blockInteractionController = blockInteractionController;

			#region subscribe

			_optionsService.OptionsSaved += OptionsServiceOnOptionsSaved;
			_processEventService.RentedChunksUpdated += ProcessEventServiceOnRentedChunksUpdated;
			_playerController.TransformChanged += PlayerControllerOnTransformChanged;
			_blockInteractionController.BuiltOnChunk += TryAutoChunkRent;
			_blockInteractionController.DigStarted += TryAutoChunkRent;

			#endregion
		}

		/// <summary>
		/// Handler for both BuiltOnChunk and DigStarted. The chunk position has its offset removed
		/// so it matches the offset-free positions held in the model.
		/// </summary>
		private void TryAutoChunkRent(IChunk chunk)
		{
			var chunkPosition = _toolsService.CoordinatesOffsetService.RemoveOffset(chunk.Position);
			// Nothing to do for a chunk that is already a bonus chunk or whose rent status is not
			// Free.
			if (Model.BonusChunksPositions.Contains(chunkPosition) ||
			    chunk.RentStatus != Enums.View.ChunkRentStatus.Free)
				return;

			// While under the bonus limit, a rent request is sent for just this chunk; at or over
			// the limit, the player gets a suggestion instead.
			if (Model.BonusChunksPositions.Count < _toolsService.SetupProtocolSettings.MaxBonusChunksCount)
			{
				_processActionService.RentChunks(new List<Vector2i> {chunkPosition}, 0, true);
			}
			else
			{
				// A suggestion the player chose to ignore is not raised again for that position.
				if (Model.IgnoredChunkRentSuggestions.Contains(chunkPosition))
					return;
				Model.AddChunkRentSuggestion(chunk, chunkPosition);
				OnChunkRentSuggestion();
			}
		}


		/// <summary>
		/// Replaces the model contents outright: both lists are cleared and rebuilt from the server
		/// list, so chunks missing from the update are dropped. Updated is raised once at the end,
		/// even for an empty list.
		/// </summary>
		public void UpdateRentedChunks(List<pRentedChunk> rentedChunks)
		{
			_rentChunkModel.RentedChunks.Clear();
			_rentChunkModel.BonusChunksPositions.Clear();
			foreach (var rentedChunk in rentedChunks)
			{
			    SLogger.Log(SLogger.LogComponents.Options,
			        () => "title: " + rentedChunk.title + "; " + new Vector2i(rentedChunk.position.x, rentedChunk.position.z) +
			              "; timeleft: " + rentedChunk.rent_time_left);
				// The server's x and z coordinates become the Vector2i position.
				var rentedChunkModel = new RentedChunk(new Vector2i(rentedChunk.position.x, rentedChunk.position.z),
					rentedChunk.rent_time_left, rentedChunk.daily_rent_price, rentedChunk.title,
					rentedChunk.is_bonus);
	
				// Expiry events go through ChunkOnExpiring, which passes them on to the main
				// thread.
				rentedChunkModel.Expiring += ChunkOnExpiring;
				_rentChunkModel.RentedChunks.Add(rentedChunkModel);
				// BonusChunksPositions is rebuilt only from the is_bonus flag, so it matches this
				// update exactly.
				if (rentedChunkModel.IsBonusChunk)
				{
					_rentChunkModel.BonusChunksPositions.Add(rentedChunkModel.Position);
				}
				
			}
			OnUpdated();
		}

		public IRentChunkModel Model { get { return _rentChunkModel; } }

		/// <summary>
		/// True only when a chunk at this position exists and is not expired; an expired entry at
		/// the position gives false.
		/// </summary>
		public bool IsChunkMineAndNotExpired(Vector2i position)
		{
			var rentedChunk =
				_rentChunkModel.RentedChunks.FirstOrDefault(x => x.Position == position && !x.IsExpired);

			return rentedChunk != null;
		}

		/// <summary>
		/// Returns the first chunk at the position, expired or not, or null if none matches.
		/// </summary>
		public IRentedChunk GetRentedChunk(Vector2i chunkPosition)
		{
			return _rentChunkModel.RentedChunks.FirstOrDefault(x => x.Position == chunkPosition);
		}

		public void IgnoreLastChunkRentSuggestion()
		{
			Model.IgnoreLastChunkRentSuggestion();
		}

		/// <summary>
		/// The model must be rebuilt first, because scheduling reads Model.RentedChunks.
		/// </summary>
		private void ProcessEventServiceOnRentedChunksUpdated(List<pRentedChunk> rentedChunks)
		{
			UpdateRentedChunks(rentedChunks);
			UpdateChunkRentNotifications();
		}

		private void OptionsServiceOnOptionsSaved()
		{
			UpdateChunkRentNotifications();
		}

		/// <summary>
		/// Cancels every id stored in options, then stores an empty list so the same ids are not
		/// cancelled again.
		/// </summary>
		private void CancelChunkRentNotifications()
		{
			foreach (var id in _optionsService.Options.NotificationIds)
			{
			    SLogger.Log(SLogger.LogComponents.Options, (() => "CancelNotifications id: " + id));
				NotificationService.NotificationService.CancelNotification(id);
			}
			_optionsService.SetNotificationIds(new List<int>());
		}

		private int GenerateNotificationId()
		{
			// Takes the low 32 bits of the current tick count, casts them to int (which can be
			// negative) and takes the absolute value.
			var id = Mathf.Abs((int) (DateTime.Now.Ticks & uint.MaxValue));
		    SLogger.Log(SLogger.LogComponents.Options, (() => "Generated NotificationId: " + id));
			return id;
		}

		/// <summary>
		/// Always cancels earlier notifications first. Only when notifications are enabled does it
		/// schedule one 10:00 reminder per distinct expiry day, then exact-time notifications for
		/// chunks not within 30 minutes of a time already scheduled. The new ids are saved so the
		/// next call can cancel them.
		/// </summary>
		private void UpdateChunkRentNotifications()
		{
			SLogger.Log(SLogger.LogComponents.Options, (() => "UpdateChunkRentNotifications!!!"));
			CancelChunkRentNotifications();
			var notificationIds = new List<int>();
			if (_optionsService.Options.IsNotificationEnabled)
			{
				var added10AmNotifications = new List<int>();
				var addedExactTimeNotifications = new List<TimeSpan>();
				
				var currentTime = DateTime.Now;
				// Holds 10:00 of the current day; adding daysUntilExpiration moves it to 10:00 on
				// the expiry day.
				var tomorrowAM = new DateTime(currentTime.Year, currentTime.Month, currentTime.Day, 10, 0, 0);
				foreach (var chunk in Model.RentedChunks)
				{
					// Already expired chunks get no notification.
					if (chunk.TimeLeft <= TimeSpan.Zero) continue;
					var chunkRentExpirationTime = currentTime + chunk.TimeLeft;
					// An expiry before 10:00 on its day would come before that day's reminder, so
					// no reminder is set for it.
					if (chunkRentExpirationTime.Hour < 10) continue; // don't add notifications on 10-00 as their time has already has passed
					// Whole days from midnight today to the expiry. At 15:00 with 30 hours left,
					// expiry is tomorrow at 21:00, so days = 1, and the reminder lands at tomorrow
					// 10:00, 19 hours from now.
					var daysUntilExpiration = (chunkRentExpirationTime - DateTime.Today).Days;
					if (daysUntilExpiration == 0 && currentTime.Hour > 10) continue;  // reject the form previous hour notifications
					// Only one 10:00 reminder per expiry day, however many chunks expire that day.
					if (added10AmNotifications.Contains(daysUntilExpiration)) continue;
					added10AmNotifications.Add(daysUntilExpiration);
					var notificationTimeSpan = tomorrowAM.AddDays(daysUntilExpiration) - currentTime;

					// Recorded so the exact-time pass also keeps 30 minutes clear of these
					// reminders.
					addedExactTimeNotifications.Add(notificationTimeSpan);
					
					var currentNotificationId = GenerateNotificationId();
				    SLogger.Log(SLogger.LogComponents.Options, (() => "Set 10am Notification to: " + notificationTimeSpan + " in " + (long) notificationTimeSpan.TotalMilliseconds + " with id: " + currentNotificationId));
					notificationIds.Add(currentNotificationId);
					// The delay is given in milliseconds from now.
					NotificationService.NotificationService.SendNotification(currentNotificationId,
						(long) notificationTimeSpan.TotalMilliseconds,
						LangResources.Messages.ChunkExpirationNotification, true, false, true);
				}
				
				SLogger.Log(SLogger.LogComponents.Options, (() => "added 10Am Notifications count: " + added10AmNotifications.Count));

				foreach (var rentedChunk in Model.RentedChunks)
				{
				    if (rentedChunk.TimeLeft <= TimeSpan.Zero)
				        continue;
                    // Skipped if within 30 minutes of any scheduled time, including other chunks'
                    // exact times, so chunks expiring close together share one notification.
                    if (addedExactTimeNotifications.Any(x=> Mathf.Abs((float)(x.TotalMinutes - rentedChunk.TimeLeft.TotalMinutes)) < MinMinutesBetweenNotifications))
				        continue;
				    addedExactTimeNotifications.Add(rentedChunk.TimeLeft);
					var currentNotificationId = GenerateNotificationId();
				    SLogger.Log(SLogger.LogComponents.Options, (() => "Set Exact Notification to: " + rentedChunk.TimeLeft + " in " + (long) rentedChunk.TimeLeft.TotalMilliseconds + " with id: " + currentNotificationId));
				    notificationIds.Add(currentNotificationId);
					NotificationService.NotificationService.SendNotification(currentNotificationId,
						 (long)rentedChunk.TimeLeft.TotalMilliseconds, LangResources.Messages.ChunkExpiredNotification, true, false, true);
				}

				
				SLogger.Log(SLogger.LogComponents.Options, (() => "Total Notifications count: " + addedExactTimeNotifications.Count));

				// Saved so the next update, or a cancellation, can find these ids.
				_optionsService.SetNotificationIds(notificationIds);
			}
		}

		private void PlayerControllerOnTransformChanged(Vector3 at, float yaw, float pitch, long movedAtTime,
			bool changedBlock, bool? isLanding = default(bool?), pMovementType? movementType = null)
		{
			var atMap = Vector3i.Unity2MapPosition(at);

			var playerChunkPosition =
				_toolsService.CoordinatesOffsetService.RemoveOffset(Chunk.ToChunkPosition(atMap));

			// Only moves that change the block go on; the chunk position above is computed either
			// way.
			if (!changedBlock) return;

			// The bonus scan runs only when the player enters a different chunk, not on every
			// block step.
			if (_previousPlayerChunkPosition != playerChunkPosition)
			{
				_previousPlayerChunkPosition = playerChunkPosition;
				// Area built from the player's chunk and the renew radius in the setup settings;
				// bonus chunks inside it are renewed.
				var playerChunkBounds = new Bounds2i(playerChunkPosition,
					_toolsService.SetupProtocolSettings.BonusChunksRenewRadius);
				for (var i = 0; i < _rentChunkModel.BonusChunksPositions.Count; i++)
				{
					var chunk = _rentChunkModel.BonusChunksPositions[i];
					// Skips bonus chunks outside the area and those already requested.
					if (!playerChunkBounds.Contains(chunk) || _bonusChunksRequestedForRenew.Contains(chunk))
						continue;
					_processActionService.RentChunks(new List<Vector2i> {chunk}, 0, true);
					_bonusChunksRequestedForRenew.Add(chunk);
				}
			}
		}

		/// <summary>
		/// Queues the event onto the main thread, so ChunkExpiring subscribers always run there.
		/// </summary>
		private void ChunkOnExpiring(IRentedChunk rentedChunk, bool expired)
		{
			_threadController.AddTaskToMainThread(() => OnChunkExpiring(rentedChunk, expired));
		}

		private void OnChunkExpiring(IRentedChunk rentedChunk, bool expired)
		{
			// Copying to a local before the null check means a subscriber removed in between
			// cannot cause a null call.
			var handler = ChunkExpiring;
			if (handler != null) handler(rentedChunk, expired);
		}

		private void OnUpdated()
		{
			var handler = Updated;
			if (handler != null) handler();
		}

		private void OnChunkRentSuggestion()
		{
			var handler = ChunkRentSuggestion;
			if (handler != null) handler();
		}

		/// <summary>
		/// Unsubscribes from all five sources, clears renew tracking, resets the model and drops
		/// all outside subscribers; returns null.
		/// </summary>
		public IList<IReleasable> Release()
		{
			_optionsService.OptionsSaved -= OptionsServiceOnOptionsSaved;
			_processEventService.RentedChunksUpdated -= ProcessEventServiceOnRentedChunksUpdated;
			_playerController.TransformChanged -= PlayerControllerOnTransformChanged;
			_blockInteractionController.BuiltOnChunk -= TryAutoChunkRent;
			_blockInteractionController.DigStarted -= TryAutoChunkRent;
			_bonusChunksRequestedForRenew.Clear();
			Model.Reset();
			Updated = null;
			ChunkExpiring = null;
			ChunkRentSuggestion = null;


			return null;
		}
	}
}
