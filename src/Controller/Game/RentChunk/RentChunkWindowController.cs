/*
 * Runs the chunk rental window: it reacts to view clicks, sizes the rent-days slider from the
 * account's coins, and reports results to its owner through events rather than renting itself. A
 * rent goes from the view's Rent click to the slider and then to a coin check. That check either
 * raises RentChunksClicked with the chosen days and chunk positions or diverts to the store or an
 * insufficient-funds message. After the owner reports success through
 * ProcessRentChunkSucceededEvent, a success dialog can end the window with a teleport to the first
 * chosen chunk. Account updates keep the price legend and any open slider in step with the coin
 * balance.
 */
#region Usings

using System;
using System.Collections.Generic;
using System.Linq;
using Planet.Controller.Shared.AdsTools;
using Planet.Enums.View;
using Planet.Model.Map;
using Planet.Model.Options;
using Planet.Model.RentChunk;
using Planet.Service.ModalWindowsService;
using Planet.Service.Network;
using Planet.Service.RentChunk;
using Planet.Service.Store;
using Planet.Service.Tools;
using Planet.Tools;
using Planet.Tools.Map;
using Planet.View;
using Planet.View.RentChunkView;
using Uniject.Interface;
using Planet.Enums;
using UnityEngine;

#endregion

namespace Planet.Controller.Game.RentChunk
{
    public class RentChunkWindowController : InteractableViewController, IRentChunkWindowController
    {
        #region Constructors

        /// <summary>
        /// Subscribes to four view events and to account updates. Release removes the account
        /// subscription, clears this controller's own events and hands the view back in the release
        /// list.
        /// </summary>
        public RentChunkWindowController(
            IRentChunkWindowView view,
            IViewStack viewStack,
            IOptions options,
            IWindowsService windowsService,
            IThreadController threadController,
            IAccount account,
            IAdsToolsController adsToolsController,
            IConnectionManager connectionManager,
            IStoreService storeService,
            IToolsService toolsService,
            IRentChunkService rentChunkService)
            : base(viewStack, adsToolsController, view)
        {
            _view = view;
            _view.RentButtonClicked += ViewOnRentButtonClicked;
            _view.ChunkListButtonClicked += ViewOnChunkListButtonClicked;
            _view.UnavailableChunkClicked += ViewOnUnavailableChunkClicked;
            _view.TeleportToChunk += ViewOnTeleportToChunk;
            _options = options;
            _windowsService = windowsService;
            _threadController = threadController;
            _account = account;
            _account.Updated += AccountOnUpdated;
            _connectionManager = connectionManager;
            _storeService = storeService;
            _toolsService = toolsService;
            _rentChunkService = rentChunkService;
        }

        #endregion

        #region Fields

        private readonly IAccount _account;
        private readonly IConnectionManager _connectionManager;
        private readonly IOptions _options;
        private readonly IStoreService _storeService;
        private readonly IThreadController _threadController;
        private readonly IToolsService _toolsService;
        private readonly IRentChunkWindowView _view;
        private readonly IWindowsService _windowsService;
        /// <summary>
        /// Backing store of the Closed event; it holds at most the handler added last.
        /// </summary>
        private Action<RentChunkWindowActionType, Vector2i> _closed;
        /// <summary>
        /// Player's chunk as passed to Show, still carrying the coordinate offset. It is compared
        /// with a teleport target only after both have the offset removed.
        /// </summary>
        private Vector2i _currentPlayerChunkPosition;
        /// <summary>
        /// Day count last confirmed on the slider; ShowInsufficientFundsMessage multiplies the
        /// daily cost by it.
        /// </summary>
        private int _daysRent;
        private bool _wentToStore;
        /// <summary>
        /// First selected chunk of the last rent request, or null when nothing was selected. Its
        /// position becomes the teleport target once the success dialog is confirmed.
        /// </summary>
        private IChunk _chunkToTeleportAfterSuccessfullRent;
        private readonly IRentChunkService _rentChunkService;

        #endregion

        #region Events

        public event Action ChunkListButtonClicked;

        public event Action<RentChunkWindowActionType, Vector2i> Closed
        {
            // Adding a handler first drops every earlier one, so only the most recent subscriber
            // receives Closed.
            add
            {
                _closed = null;
                _closed += value;
            }
            remove { _closed -= value; }
        }

        public event Action<long> GotoStoreSelected;

        public event Action<int, List<Vector2i>> RentChunksClicked;

        #endregion

        #region Methods

        /// <summary>
        /// When _wentToStore is set, the flag is cleared so this acts once. The slider then reopens
        /// if the last purchase succeeded. Otherwise the coin check runs again with the stored
        /// days, and it only shows something if the coins still fall short.
        /// </summary>
        public override void ShowView(bool nonStackable)
        {
            base.ShowView(nonStackable);

            if (_wentToStore)
            {
                _wentToStore = false;

                if (_storeService.LastPurchaseSucceeded)
                {
                    ShowSlider();
                }
                else
                {
                    ShowInsufficientFundsMessage();
                }
            }
        }

        /// <summary>
        /// Unsubscribes from the account before releasing base state and clears all outgoing
        /// events, so no owner is called afterwards. The view is appended so the caller releases it
        /// with the rest.
        /// </summary>
        public override IList<IReleasable> Release()
        {
            _account.Updated -= AccountOnUpdated;
            RentChunksClicked = null;
            ChunkListButtonClicked = null;
            GotoStoreSelected = null;
            _closed = null;
            var list = base.Release();
            list.Add(_view);
            return list;
        }

        /// <summary>
        /// Called by the owner after a rent succeeds. The chunk list button is enabled because at
        /// least one chunk is now rented. If a teleport target was stored, the success dialog is
        /// shown, and its positive answer closes the window with a teleport.
        /// </summary>
        public void ProcessRentChunkSucceededEvent()
        {
            UpdateRentPriceLegend();
            if (_view.IsShown)
            {
                _view.SetChunksListButtonActive(true);

                if (_chunkToTeleportAfterSuccessfullRent != null)
                {
                    _windowsService.DialogWindowController.Closed += SuccessfullChunkRentDialogOnClosed;
                    _windowsService.DialogWindowController.ShowSuccessfulChunkRentDialog();
                }
            }
        }

        /// <summary>
        /// Computes how many days the coins cover from the summed daily prices of the selected
        /// chunks. It then shows the slider, whose Closed event leads to
        /// SliderWindowControllerOnClosed.
        /// </summary>
        public void ShowSlider(List<IChunk> selectedChunks)
        {
            _windowsService.SliderWindowController.Closed += SliderWindowControllerOnClosed;

            long cost = selectedChunks.Sum(x => x.DailyRentPrice);
            int totalDays = _toolsService.SetupProtocolSettings.MaxChunkRentDays;
            if (cost * totalDays > _account.Coins)
            {
                // Equals floor(coins / cost). Example: daily prices 20 and 30 give cost 50; with a
                // 30-day maximum and 400 coins, 1500 exceeds 400, so days = floor(30 * 400 / 1500)
                // = 8.
                totalDays = MathU.FloorToInt(totalDays * (1f * _account.Coins / (cost * totalDays)));
            }

            // Passes 1 and the configured maximum as the first two values and the affordable day
            // count as the third, except that underground builds always start at 1. The daily cost
            // is passed last.
            _windowsService.SliderWindowController.Show(1, 
                _toolsService.SetupProtocolSettings.MaxChunkRentDays, 
                Constants.IsUndergroundBuild ? 1 : totalDays, 
                cost);
        }

        public void RefreshChunkRentability(IChunk chunk)
        {
            // The view update is queued onto the main thread instead of running on the calling
            // thread.
            _threadController.AddTaskToMainThread(() => { _view.SetChunkRentable(chunk); });
        }

        /// <summary>
        /// Records the player's chunk for later teleport checks, shows the window, then initialises
        /// the view with the map centre, the look radius from options and the per-action chunk
        /// limit. The chunk list button is enabled only when the rent service holds rented chunks.
        /// </summary>
        public void Show(Vector2i centralMapChunkPosition, Vector2i playerChunkPosition, float playerRotation,
            bool restoreSelectedChunks)
        {
            SLogger.Log(SLogger.LogComponents.Map, () =>
                "RentChunkWindowController - Show " +
                "centralMapChunkPosition: " + centralMapChunkPosition);

            _currentPlayerChunkPosition = playerChunkPosition;
            ShowView();

            _view.Init(
                centralMapChunkPosition,
                _options.ChunkletLookRadius,
                playerChunkPosition,
                playerRotation,
                restoreSelectedChunks,
                _toolsService.SetupProtocolSettings.MaxChunksPerRentAction);

            _view.UpdateRentPriceLegend(_account.Coins, false);
            _view.SetChunksListButtonActive(_rentChunkService.Model.RentedChunks.Count > 0);
        }

        /// <summary>
        /// Preselects chunks on the view before the normal Show, asking it to restore them, then
        /// opens the slider straight away for that selection.
        /// </summary>
        public void Show(Vector2i centralMapChunkPosition, Vector2i playerChunkPosition, float playerRotation,
            List<IChunk> selectedChunks)
        {
            _view.SelectedChunks = selectedChunks;
            Show(centralMapChunkPosition, playerChunkPosition, playerRotation, true);
            ShowSlider();
        }

        /// <summary>
        /// Public refresh that also registers user activity with the connection manager; the other
        /// legend updates in this class pass false instead of true.
        /// </summary>
        public void UpdateRentPriceLegend()
        {
            _connectionManager.UserActivity();

            _view.UpdateRentPriceLegend(_account.Coins, true);
        }

        #endregion

        #region ViewController Overrides

        /// <summary>
        /// Open child windows are hidden before the base close. Only a non-forced close reports
        /// RentChunkWindowActionType.Close with Vector2i.Zero to the owner.
        /// </summary>
        public override void Close(bool forcibly = false)
        {
            _windowsService.HideOpenedWindows();

            base.Close(forcibly);

            if (!forcibly)
            {
                OnClosed(RentChunkWindowActionType.Close, Vector2i.Zero);
            }
        }

        #endregion

        void AccountOnUpdated()
        {
            // refresh view
            SLogger.Log(SLogger.LogComponents.GUI, () => "RentCHunk - on account updated. coins: " + _account.Coins);
            _view.UpdateRentPriceLegend(_account.Coins, false);

            if (_windowsService.SliderWindowController.IsShown)
            {
                // refresh slider values
                ShowSlider();
            }
        }

        /// <summary>
        /// After the insufficient-funds message is dismissed, the handler removes itself and the
        /// slider reopens for another choice of days.
        /// </summary>
        void MessageWindowControllerOnClosed()
        {
            _windowsService.MessageWindowController.Closed -= MessageWindowControllerOnClosed;
            ShowSlider();
        }

        /// <summary>
        /// Unsubscribes first and treats any button other than Positive as a cancel. The entered
        /// days are stored before the coin check because the check reads them; only an affordable
        /// request is passed on.
        /// </summary>
        void SliderWindowControllerOnClosed(WindowButtonType windowButtonType, int enteredValue)
        {
            _windowsService.SliderWindowController.Closed -= SliderWindowControllerOnClosed;
            if (windowButtonType != WindowButtonType.Positive)
            {
                return;
            }

            _daysRent = enteredValue;

            if (ShowInsufficientFundsMessage())
            {
                return;
            }

            // FirstOrDefault gives null on an empty selection, which later skips the success
            // dialog.
            _chunkToTeleportAfterSuccessfullRent = _view.SelectedChunks.FirstOrDefault();
            OnRentChunksClicked(_daysRent, _view.SelectedChunks.Select(x => x.Position).ToList());
        }
        
        /// <summary>
        /// base.Close skips this class's Close override, so open windows are not hidden and no
        /// Close action is raised. The owner gets a TeleportToChunk action with the offset-free
        /// position instead.
        /// </summary>
        void SuccessfullChunkRentDialogOnClosed(WindowButtonType windowButtonType)
        {
            _windowsService.DialogWindowController.Closed -= SuccessfullChunkRentDialogOnClosed;
            if (windowButtonType != WindowButtonType.Positive)
            {
                return;
            }

            base.Close();
            OnClosed(RentChunkWindowActionType.TeleportToChunk, 
                _toolsService.CoordinatesOffsetService.RemoveOffset(_chunkToTeleportAfterSuccessfullRent.Position));
        }
        
        void ViewOnChunkListButtonClicked()
        {
            _connectionManager.UserActivity();

            OnChunkListButtonClicked();
        }

        void ViewOnRentButtonClicked()
        {
            _connectionManager.UserActivity();
            // An empty selection shows a prompt instead of the slider.
            if (_view.SelectedChunks.Count == 0)
            {
                _windowsService.MessageWindowController.ShowSelectRentChunksMessage();
                return;
            }

            ShowSlider();
        }
        
        void ViewOnTeleportToChunk(Vector2i chunkPosition)
        {
            SLogger.Log(SLogger.LogComponents.GUI, () => "Minimap TeleportToChunk clicked: " + chunkPosition);

            var chunkPositionWithoutOffset = _toolsService.CoordinatesOffsetService.RemoveOffset(chunkPosition);

            // The dialog title is the rented chunk's title, or X:Z of the offset-free position
            // when no rented chunk is found there, e.g. 12:-4.
            var rentedChunk = _rentChunkService.GetRentedChunk(chunkPositionWithoutOffset);

            _windowsService.DialogWindowController.ShowTeleportToChunkDialog(chunkPositionWithoutOffset,
                rentedChunk == null
                    ? $"{chunkPositionWithoutOffset.X}:{chunkPositionWithoutOffset.Z}"
                    : rentedChunk.Title);

            // On Positive, if the target is the player's own chunk the window closes normally.
            // Otherwise base.Close bypasses the override and the owner receives TeleportToChunk
            // with the offset-free position.
            _windowsService.DialogWindowController.Closed += windowButtonType =>
            {
                if (windowButtonType != WindowButtonType.Positive)
                {
                    return;
                }

                if (_toolsService.CoordinatesOffsetService.RemoveOffset(_currentPlayerChunkPosition) ==
                    chunkPositionWithoutOffset)
                {
                    Close();
                    return;
                }

                base.Close();

                OnClosed(RentChunkWindowActionType.TeleportToChunk, chunkPositionWithoutOffset);
            };
        }

        void ViewOnUnavailableChunkClicked(ChunkRentStatus chunkRentStatus)
        {
            _connectionManager.UserActivity();

            // Statuses not listed show no message; the legend is refreshed in every case.
            switch (chunkRentStatus)
            {
                case ChunkRentStatus.SpawnZone:
                    _windowsService.MessageWindowController.ShowSpawnZoneRentRestrictionError();
                    break;
                case ChunkRentStatus.RentedByOtherPlayer:
                    _windowsService.MessageWindowController.ShowPrivateChunkRestrictionError();
                    break;
                case ChunkRentStatus.NonRentable:
                    _windowsService.MessageWindowController.ShowNonRentableRestrictionError();
                    break;
            }

            _view.UpdateRentPriceLegend(_account.Coins, false);
        }

        protected void OnClosed(RentChunkWindowActionType type, Vector2i position)
        {
            // The delegate is copied to a local before the null check so it cannot change between
            // check and call; the raisers below use the same pattern.
            Action<RentChunkWindowActionType, Vector2i> handler = _closed;
            if (handler != null)
            {
                handler(type, position);
            }
        }

        void OnChunkListButtonClicked()
        {
            Action handler = ChunkListButtonClicked;
            if (handler != null)
            {
                handler();
            }
        }

        void OnGotoStoreSelected(long price)
        {
            Action<long> handler = GotoStoreSelected;
            if (handler != null)
            {
                handler(price);
            }
        }

        void OnRentChunksClicked(int days, List<Vector2i> chunks)
        {
            Action<int, List<Vector2i>> handler = RentChunksClicked;
            if (handler != null)
            {
                handler(days, chunks);
            }
        }

        /// <summary>
        /// Returns true when the selection costs more than the balance for _daysRent days, e.g. 50
        /// per day for 9 days is 450 against 400 coins. The store is offered only when the platform
        /// enables it and the coins store is ready; otherwise a message is shown, and closing it
        /// reopens the slider.
        /// </summary>
        bool ShowInsufficientFundsMessage()
        {
            long cost = _view.SelectedChunks.Sum(x => x.DailyRentPrice) * _daysRent;
            if (cost > _account.Coins)
            {
                if (PlatformDependentConstants.StoreEnabled && _storeService.CoinsStoreReady)
                {
                    // The full cost of the request is passed, not the missing amount.
                    OnGotoStoreSelected(cost);
                }
                else
                {
                    _windowsService.MessageWindowController.ShowInsufficientFundsMessage();
                    _windowsService.MessageWindowController.Closed += MessageWindowControllerOnClosed;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Uses the view's current selection.
        /// </summary>
        void ShowSlider()
        {
            ShowSlider(_view.SelectedChunks);
        }
    }
}
