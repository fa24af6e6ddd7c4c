/*
 * Drives the client side of a teleport: each public Teleport method first puts the game into a
 * teleporting state and then asks the action service to send the request. The outcome comes back
 * through events from the event service. StartTeleport stops and disables the player, mutes audio,
 * shows the spinner, sets IsTeleporting and SkipSubscriptionChunks, and listens for chunk loading
 * on the map controller. A failure undoes all of that and raises TeleportFailed. Success clears
 * SkipSubscriptionChunks and raises TeleportSucceeded, while chunk-load progress is relayed
 * through AllRequestedChunksLoaded until FinishTeleport removes the map subscription and clears
 * IsTeleporting. A spinner interrupt or a remote logout restores audio, the flags and the map
 * subscription, without re-enabling the player or closing the spinner.
 */
using System;
using System.Collections.Generic;
using Planet.Ads;
using Planet.Controller;
using Planet.Controller.Audio;
using Planet.Controller.Entity;
using Planet.Controller.Map;
using Planet.Controller.Shared.Spinner;
using Planet.Enums;
using Planet.Enums.Thread;
using Planet.Model.Options;
using Planet.Scripts.Enums.View;
using Planet.Service.Network;
using Planet.Tools;
using Planet.Tools.Map;
using protocol;
using UnityEngine;
using Uniject.Interface;

namespace Planet.Service.Map
{
    public class TeleportService : ITeleportService
    {
        private readonly IAdsManager _adsManager;
        private readonly IAudioController _audioController;
        private readonly IOptions _options;
        private readonly IPlayerController _playerController;
        private readonly IProcessEventService _processEventService;
        private readonly ISpinnerController _spinnerController;
        private readonly IThreadController _threadController;

        private IMapController _mapController;
        private IProcessActionService _processActionService;

        public TeleportService(IProcessEventService processEventService, IProcessActionService processActionService,
            IMapController mapController,
            IOptions options, IAudioController audioController,
            ISpinnerController spinnerController, IThreadController threadController, IAdsManager adsManager,
            IPlayerController playerController)
        {
            _processEventService = processEventService;
            _processActionService = processActionService;
            _mapController = mapController;
            _options = options;
            _audioController = audioController;
            _spinnerController = spinnerController;
            _threadController = threadController;
            _adsManager = adsManager;
            _playerController = playerController;

            // These four subscriptions stay in place until Release removes them.
            _spinnerController.Interrupted += SpinnerControllerOnInterrupted;
            processEventService.TeleportFailed += ProcessEventServiceOnTeleportFailed;
            processEventService.TeleportSucceeded += ProcessEventServiceOnTeleportSucceeded;
            processEventService.RemoteLogout += ProcessEventServiceOnRemoteLogout;
        }

        public event Action<TeleportChunkLoadState> AllRequestedChunksLoaded;
        public event Action<ActionError> TeleportFailed;
        public event Action<pMapPosition> TeleportSucceeded;

        public bool IsTeleporting
        {
            get;
            private set;
        }

        /// <summary>
        /// Detaches from the spinner and the event service and drops the map controller and action
        /// service; it returns null rather than a list.
        /// </summary>
        public IList<IReleasable> Release()
        {
            _spinnerController.Interrupted -= SpinnerControllerOnInterrupted;
            _processEventService.TeleportFailed -= ProcessEventServiceOnTeleportFailed;
            _processEventService.TeleportSucceeded -= ProcessEventServiceOnTeleportSucceeded;
            _processEventService.RemoteLogout -= ProcessEventServiceOnRemoteLogout;

            _processActionService = null;
            _mapController = null;
            return null;
        }

        /// <summary>
        /// Ends a successful teleport: on the success path this is the only step that removes the
        /// chunk-load subscription and clears IsTeleporting.
        /// </summary>
        public void FinishTeleport()
        {
            _mapController.AllRequestedChunksLoaded -= MapControllerOnAllRequestedChunksLoaded;
            IsTeleporting = false;
            _mapController.SkipSubscriptionChunks = false;
        }

        /// <summary>
        /// Runs the action immediately only while AllRequestedChunksLoaded has no subscribers; with
        /// any subscriber it does nothing.
        /// </summary>
        public void ForceSubscribe(Action action)
        {
            if (AllRequestedChunksLoaded == null)
            {
                action();
            }
        }

        public void TeleportToChunk(Vector2i chunkPos, bool ignoreTimeLimit = false)
        {
            // Chunk, spawn and nearest-rentable teleports are refused in local play, while
            // TeleportToDirection is refused everywhere except local play; a refusal still goes
            // through the failure path built by FailTeleport.
            if (_options.LastGameType == GameType.GAME_TYPE_LOCAL_PLAY)
            {
                FailTeleport("Try to teleport to chunk position " + chunkPos);
                return;
            }
            // State is set and the chunk-load handler attached before the request goes out, so any
            // response finds them already in place.
            StartTeleport();
            _processActionService.TeleportAction(chunkPos, ignoreTimeLimit);
        }

        public void TeleportToDirection(pDirection direction)
        {
            if (_options.LastGameType != GameType.GAME_TYPE_LOCAL_PLAY)
            {
                FailTeleport("Try to teleport to direction");
                return;
            }
            StartTeleport();
            _processActionService.TeleportAction(direction);
        }

        public void TeleportToNearestRentableChunk(bool ignoreTimeLimit = false)
        {
            // Set before the game-type check, so it stays set even when the teleport is refused.
            _adsManager.SkipDisplayingFullscreenAd = true;
            if (_options.LastGameType == GameType.GAME_TYPE_LOCAL_PLAY)
            {
                FailTeleport("Try to teleport to nearest rentable chunk");
                return;
            }
            StartTeleport();
            _processActionService.TeleportAction(ignoreTimeLimit, true);
        }

        /// <summary>
        /// No game-type check here: player teleports are sent in every game type.
        /// </summary>
        public void TeleportToPlayer(long playerId, bool ignoreTimeLimit = false)
        {
            StartTeleport();
            _processActionService.TeleportAction(playerId, ignoreTimeLimit);
        }

        public void TeleportToSpawn(bool ignoreTimeLimit = false)
        {
            if (_options.LastGameType == GameType.GAME_TYPE_LOCAL_PLAY)
            {
                FailTeleport("Try to teleport to spawn");
                return;
            }
            StartTeleport();
            _processActionService.TeleportAction(ignoreTimeLimit, false);
        }

        private void MapControllerOnAllRequestedChunksLoaded(TeleportChunkLoadState teleportChunkLoadState)
        {
            // FirstChunkLoaded and AllChunkLoaded are both relayed; NotAllChunksLoaded is rejected
            // with NotSupportedException, and any other value throws ArgumentOutOfRangeException.
            switch (teleportChunkLoadState)
            {
                case TeleportChunkLoadState.FirstChunkLoaded:
                case TeleportChunkLoadState.AllChunkLoaded:
                    OnAllRequestedChunksLoaded(teleportChunkLoadState);
                    break;
                case TeleportChunkLoadState.NotAllChunksLoaded:
                    throw new NotSupportedException("teleportChunkLoadState");
                default:
                    throw new ArgumentOutOfRangeException("teleportChunkLoadState");
            }
        }

        private void ProcessEventServiceOnRemoteLogout(pRemoteLogoutReason remoteLogoutReason)
        {
            InterruptTeleport();
        }


        /// <summary>
        /// Full rollback of StartTeleport: audio and player are re-enabled, the chunk-load handler
        /// is removed, the flags are cleared and the spinner is closed, and only then is
        /// TeleportFailed raised, so listeners see the restored state.
        /// </summary>
        private void ProcessEventServiceOnTeleportFailed(ActionError actionError)
        {
            _audioController.Enabled = true;
            _mapController.AllRequestedChunksLoaded -= MapControllerOnAllRequestedChunksLoaded;

            _playerController.Enabled = true;
            IsTeleporting = false;
            _mapController.SkipSubscriptionChunks = false;

            _spinnerController.Close(SpinnerPriority.None);
            OnTeleportFailed(actionError);
        }

        /// <summary>
        /// Only the chunk-subscription skip is lifted here; IsTeleporting and the chunk-load
        /// handler stay until FinishTeleport, and player and audio are left as StartTeleport set
        /// them.
        /// </summary>
        private void ProcessEventServiceOnTeleportSucceeded(pMapPosition pMapPosition)
        {
            _mapController.SkipSubscriptionChunks = false;

            if (TeleportSucceeded != null)
            {
                TeleportSucceeded(pMapPosition);
            }
        }

        private void SpinnerControllerOnInterrupted(WaitingType waitingType)
        {
            InterruptTeleport();
        }

        protected virtual void OnAllRequestedChunksLoaded(TeleportChunkLoadState teleportChunkLoadState)
        {
            // Copying the delegate to a local before the null check keeps an unsubscribe on
            // another thread from turning it null between the check and the call.
            Action<TeleportChunkLoadState> handler = AllRequestedChunksLoaded;
            if (handler != null)
            {
                handler(teleportChunkLoadState);
            }
        }

        protected virtual void OnTeleportFailed(ActionError actionError)
        {
            Action<ActionError> handler = TeleportFailed;
            if (handler != null)
            {
                handler(actionError);
            }
        }

        /// <summary>
        /// Refusals mimic a server-side failure: the teleport state is entered, then the failure
        /// handler is queued on the main thread with TOO_FREQUENT_ACTION. The spinner, player and
        /// audio therefore go through the same show-and-restore cycle, and listeners receive
        /// TeleportFailed just as for a rejected request.
        /// </summary>
        private void FailTeleport(string text)
        {
            SLogger.Log(SLogger.LogComponents.Errors, () => text);
            ProblemReportSender.SendReportAProblem(text);
            StartTeleport();
            _threadController.AddTask(() => ProcessEventServiceOnTeleportFailed(ActionError.TOO_FREQUENT_ACTION),Priority.MainThread, TaskType.Default, false);
        }

        /// <summary>
        /// A lighter rollback than the failure handler, since the player stays disabled and the
        /// spinner is not closed. The null check lets it run after Release has cleared
        /// _mapController.
        /// </summary>
        private void InterruptTeleport()
        {
            _audioController.Enabled = true;
            IsTeleporting = false;
            if (_mapController != null)
            {
                _mapController.SkipSubscriptionChunks = false;
                _mapController.AllRequestedChunksLoaded -= MapControllerOnAllRequestedChunksLoaded;
            }
        }

        /// <summary>
        /// Each call adds one chunk-load subscription; FinishTeleport, the failure handler and
        /// InterruptTeleport each remove one.
        /// </summary>
        private void StartTeleport()
        {
            _playerController.Stop();
            _playerController.Enabled = false;
            _audioController.Enabled = false;
            _mapController.AllRequestedChunksLoaded += MapControllerOnAllRequestedChunksLoaded;
            _spinnerController.Show(WaitingType.Teleporting, 3, SpinnerPriority.None);
            IsTeleporting = true;
            _mapController.SkipSubscriptionChunks = true;
        }
    }
}
