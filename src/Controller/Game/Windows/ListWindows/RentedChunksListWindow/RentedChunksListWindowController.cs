/*
 * Controls the rented-chunks list window and turns its buttons into one Closed event. The event
 * carries an action type, chunk positions, rent days, price, title and the view's friends-sharing
 * flag. Renewing one chunk or renting all opens a day slider whose affordable limit is scaled to
 * the account's coins. The slider's result either fires the pending action, sends the user to the
 * store, or shows an insufficient-funds message that reopens the slider. Title changes, removals
 * and teleports go through modal input and dialog windows, and each handler unsubscribes itself
 * when its window closes.
 */
namespace Planet.Controller.Game.Windows.ListWindows.RentedChunksListWindow
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Planet.Controller.Shared.AdsTools;
    using Planet.Enums.View;
    using Planet.Model.Options;
    using Planet.Model.RentChunk;
    using Planet.Model.View;
    using Planet.Model.View.Game.Windows.ListWindows.RentedChunksListWindow;
    using Planet.Service.ModalWindowsService;
    using Planet.Service.RentChunk;
    using Planet.Service.Store;
    using Planet.Service.Tools;
    using Planet.Tools;
    using Planet.Tools.Map;
    using Planet.View;
    using Planet.View.Entity;
    using Planet.View.Game.Windows.ListWindows;
    using Planet.View.Game.Windows.RentedChunksListWindow;
    using Planet.Enums;
    using UnityEngine;

    public class RentedChunksListWindowController : OffsettableViewController, IRentedChunksListWindowController
    {
        private readonly IAccount _account;
        private readonly IRentChunkService _rentChunkService;
        private readonly IStoreService _storeService;
        private readonly IToolsService _toolsService;

        private readonly IRentedChunksListWindowView _view;
        private readonly IRentedChunksListWindowViewModel _viewModel;
        private readonly IWindowsService _windowsService;

        /// <summary>
        /// Holds the chunk whose title is being edited; it is read when the input dialog returns.
        /// </summary>
        private Vector2i _changeTitlePosition;
        /// <summary>
        /// Backing delegate for Closed. The add accessor resets it before adding, so it holds at
        /// most the latest subscriber.
        /// </summary>
        private Planet.View.Entity.Action<RentedChunksListWindowActionType, List<Vector2i>, int, long, string, bool> _closed;
        /// <summary>
        /// Set to RenewChunkRent by a renew click or RentAllClicked by rent-all, and fired once the
        /// slider is confirmed with enough coins.
        /// </summary>
        private RentedChunksListWindowActionType _eventToBeFired;
        /// <summary>
        /// Chunk chosen by the last renew click; it is sent with the slider result.
        /// </summary>
        private Vector2i _position;
        /// <summary>
        /// Positions picked for removal, kept until the confirmation dialog answers.
        /// </summary>
        private List<Vector2i> _positionsToRemove;
        /// <summary>
        /// The last point passed to Show; ShowView reuses it to rebuild the window.
        /// </summary>
        private Vector2i _referencePoint;
        /// <summary>
        /// Chunk picked for teleport, kept until the teleport dialog answers.
        /// </summary>
        private Vector2i _teleportPosition;
        /// <summary>
        /// Daily price of the current selection; the slider result multiplies it by the chosen
        /// days.
        /// </summary>
        private long _totalPriceOfSelectedChunks;

        public RentedChunksListWindowController(
            IRentedChunksListWindowView view,
            IViewModelFactory viewModelFactory,
            IViewStack viewStack,
            IWindowsService windowsService,
            IAccount account,
            IAdsToolsController adsToolsController,
            IStoreService storeService,
            IToolsService toolsService,
            IRentChunkService rentChunkService)
            : base(viewStack, adsToolsController, view)
        {
            _view = view;
            _rentChunkService = rentChunkService;
            _viewModel = viewModelFactory.CreateRentedChunksListWindowViewModel(_rentChunkService.Model.RentedChunks);
            _windowsService = windowsService;
            _account = account;
            _storeService = storeService;
            _toolsService = toolsService;

            _rentChunkService.Updated += RentChunkServiceOnUpdated;
            _view.ActionButtonClicked += ViewOnRentAllClicked;
            _view.ChangeTitleClicked += ViewOnChangeTitleClicked;
            _view.RenewRentClicked += ViewOnRenewRentClicked;
            _view.RemoveRentClicked += ViewOnRemoveRentClicked;
            _view.RentChunkButtonClicked += ViewOnRentChunkButtonClicked;
            _view.ItemClicked += ViewOnItemClicked;
        }

        private void RentChunkServiceOnUpdated()
        {
            // The item list is rebuilt even while hidden; only the redraw waits until the view is
            // shown.
            _viewModel.UpdateItemList();
            if (_view.IsShown)
            {
                _view.Refresh();
            }
        }

        /// <summary>
        /// Adding a handler discards any earlier ones, so only the most recent subscriber receives
        /// results.
        /// </summary>
        public event Planet.View.Entity.Action<RentedChunksListWindowActionType, List<Vector2i>, int, long, string, bool> Closed
        {
            add
            {
                _closed = null;
                _closed += value;
            }
            remove
            {
                _closed -= value;
            }
        }

        public override void Hide()
        {
            // The windows service hides the windows it has open before this window itself is
            // hidden.
            _windowsService.HideOpenedWindows();
            base.Hide();
        }

        public override void ShowView(bool nonStackable)
        {
            // The nonStackable flag is ignored. Re-showing from the view stack runs the full Show
            // with the stored reference point.
            Show(_referencePoint);
        }

        public override IList<Uniject.Interface.IReleasable> Release()
        {
            _rentChunkService.Updated -= RentChunkServiceOnUpdated;
            // The teleport handler is removed as well, since it stays attached while a teleport
            // dialog is still open.
            _windowsService.DialogWindowController.Closed -= TeleportDialogOnClosed;
            _closed = null;

            var list = base.Release();
            list.Add(_view);
            return list;
        }

        /// <summary>
        /// The reference point and sharing flag are set on the model before the view is shown and
        /// initialized, so the first draw uses them.
        /// </summary>
        public void Show(Vector2i referencePoint)
        {
            _referencePoint = referencePoint;
            _viewModel.SetReferencePoint(referencePoint);
            _viewModel.IsSharingChunksWithFriends = _account.IsSharingChunksWithFriends;
            base.ShowView(false);
            _view.Initialize(_viewModel);
            _view.ResetPosition();
        }

        public override void Close(bool forcibly = false)
        {
            base.Close(forcibly);
            if (!forcibly)
            {
                // A non-forced close reports Close with no positions.
                OnClosed(RentedChunksListWindowActionType.Close, null);
            }
        }

        private void InputWindowControllerOnClosed(WindowButtonType windowButtonType, string title)
        {
            // The handler detaches before acting, so each input dialog answers at most once.
            _windowsService.InputWindowController.Closed -= InputWindowControllerOnClosed;

            if (windowButtonType == WindowButtonType.Positive)
            {
                // Only Positive applies the new title; any other button drops the edit.
                OnClosed(RentedChunksListWindowActionType.SetChunkTitle, _changeTitlePosition, title: title);
            }
        }

        private void MessageWindowControllerOnClosed()
        {
            _windowsService.MessageWindowController.Closed -= MessageWindowControllerOnClosed;
            // After the insufficient-funds message, the slider reopens with the same selection and
            // daily price so a shorter rent can be picked.
            ShowSlider();
        }

        private void RemoveExpiredChunksDialogOnClosed(WindowButtonType windowButtonType)
        {
            _windowsService.DialogWindowController.Closed -= RemoveExpiredChunksDialogOnClosed;

            if (windowButtonType == WindowButtonType.Positive)
            {
                OnClosed(RentedChunksListWindowActionType.RemoveChunkRent, _positionsToRemove);
            }
        }

        /// <summary>
        /// Example: a daily price of 50 for 10 days gives 500. With 300 coins the rent is refused,
        /// and the user goes to the store if it is enabled and ready, otherwise to the message.
        /// With 600 coins the pending action fires.
        /// </summary>
        private void SliderWindowControllerOnClosed(WindowButtonType windowButtonType, int daysAmount)
        {
            _windowsService.SliderWindowController.Closed -= SliderWindowControllerOnClosed;

            if (windowButtonType != WindowButtonType.Positive)
            {
                return;
            }

            // The multiplication is done in long, like the price and the coin balance it is
            // compared with.
            long totalRentPrice = _totalPriceOfSelectedChunks *  daysAmount;

            if (totalRentPrice > _account.Coins)
            {
                if(PlatformDependentConstants.StoreEnabled  && _storeService.CoinsStoreReady)
                {
                    // The store route sends every item in the list whose time has run out (ticks
                    // of zero or less), not just the chunk being renewed.
                    List<Vector2i> listPos = new List<Vector2i>();
                    for (int i = 0; i < _viewModel.Items.Count; i++)
                    {
                        var rentedChunk = (IRentedChunk) _viewModel.Items[i].Second;
                        if (rentedChunk.TimeLeft.Ticks <= 0)
                        {
                            listPos.Add(rentedChunk.Position);
                        }
                    }
                    OnClosed(RentedChunksListWindowActionType.GoToStore, listPos, daysAmount, totalRentPrice);
                }
                else {
                    _windowsService.MessageWindowController.ShowInsufficientFundsMessage();
                    _windowsService.MessageWindowController.Closed += MessageWindowControllerOnClosed;
                }
                return;
            }

            // With enough coins, the pending action fires with the stored chunk position and the
            // chosen days.
            OnClosed(_eventToBeFired, _position, daysAmount);
        }

        private void ViewOnChangeTitleClicked(IRentedChunk rentedChunk, bool canBeUsed)
        {
            // When the title cannot be used, only a message about expired chunks is shown.
            if (canBeUsed)
            {
                _changeTitlePosition = rentedChunk.Position;

                // The current title is looked up in the rent service's model by position rather
                // than taken from the list item. If no chunk matches, the error is logged and no
                // dialog opens.
                var rentedChunkModel = _rentChunkService.Model.RentedChunks.FirstOrDefault(i => i.Position == rentedChunk.Position);
                if (rentedChunkModel == null)
                {
                    SLogger.LogError(SLogger.LogComponents.GUI, string.Format("There is no rented chunk in RentedChunkListWindow with such coordinates: {0}. This shouldn't happen ©", rentedChunk.Position));
                    return;
                }

                _windowsService.InputWindowController.ShowChunkTitleInputDialog(rentedChunkModel.Title);
                _windowsService.InputWindowController.Closed += InputWindowControllerOnClosed;
            }

            else _windowsService.MessageWindowController.ShowCantChangeTitleExpiredChunk();
        }
        
        private void ViewOnItemClicked(IRentedChunk rentedChunk)
        {
            SLogger.Log(SLogger.LogComponents.GUI, () => "Item clicked: " + rentedChunk.Position);
            
            _windowsService.DialogWindowController.ShowTeleportToChunkDialog(rentedChunk.Position, rentedChunk.Title);
            
            // The handler removes itself when the dialog closes, so each item click triggers it once.
            _teleportPosition = rentedChunk.Position;
            // Removing before adding keeps a single subscription if an item is clicked again while
            // the previous teleport dialog's handler is still attached.
            _windowsService.DialogWindowController.Closed -= TeleportDialogOnClosed;
            _windowsService.DialogWindowController.Closed += TeleportDialogOnClosed;

        }

        private void TeleportDialogOnClosed(WindowButtonType buttonType)
        {
            _windowsService.DialogWindowController.Closed -= TeleportDialogOnClosed;

            if (buttonType == WindowButtonType.Positive)
            {
                // Calling base.Close skips this class's override, so no Close action is raised
                // before TeleportToChunk.
                base.Close(false);
                OnClosed(RentedChunksListWindowActionType.TeleportToChunk, _teleportPosition);
            }
        }

        private void ViewOnRemoveRentClicked(List<IRentedChunk> rentedChunks, bool canBeUsed)
        {
            if (canBeUsed)
            {
                _positionsToRemove = rentedChunks.Select(x => x.Position).ToList();
                SLogger.Log(SLogger.LogComponents.GUI, () => "Remove for: " + _positionsToRemove);
                // A single position gets a dialog naming its X and Z; several positions, or an
                // empty selection, get the remove-all dialog.
                if (_positionsToRemove.Count == 1)
                {
                    _windowsService.DialogWindowController.Closed += RemoveExpiredChunksDialogOnClosed;
                    _windowsService.DialogWindowController.ShowRemoveExpiredChunksDialog(_positionsToRemove[0].X, _positionsToRemove[0].Z);
                }
                else
                {
                    _windowsService.DialogWindowController.Closed += RemoveExpiredChunksDialogOnClosed;
                    _windowsService.DialogWindowController.ShowRemoveAllExpiredChunksDialog();
                }
            }
            else
            {
                // Chunks that cannot be removed only produce a message, and no dialog handler is
                // attached.
                _windowsService.MessageWindowController.ShowCantRemoveNonExpiredChunkMessage();
            }
        }

        private void ViewOnRenewRentClicked(IRentedChunk rentedChunk)
        {
            _position = rentedChunk.Position;
            _eventToBeFired = RentedChunksListWindowActionType.RenewChunkRent;

            SLogger.Log(SLogger.LogComponents.GUI, () => "RenewRent for: " + rentedChunk.Position);

            // A renewal is priced at this one chunk's daily rate.
            _totalPriceOfSelectedChunks = rentedChunk.DailyRentPrice;

            ShowSlider();
        }

        private void ViewOnRentAllClicked()
        {
            _eventToBeFired = RentedChunksListWindowActionType.RentAllClicked;
            // Rent-all is priced at the view model's total daily rate for the list.
            _totalPriceOfSelectedChunks = _viewModel.TotalDailyRentPrice;
            ShowSlider();
        }

        private void ViewOnRentChunkButtonClicked()
        {
            // Reports RentChunkClicked with no positions, days or price, and does not close the
            // window.
            OnClosed(RentedChunksListWindowActionType.RentChunkClicked);
        }

        private void OnClosed(RentedChunksListWindowActionType rentedChunksListWindowActionType, List<Vector2i> chunkPositions = null, int rentDays = 0, long price = 0, string title = null)
        {
            Planet.View.Entity.Action<RentedChunksListWindowActionType, List<Vector2i>, int, long, string, bool> handler = _closed;

            if (handler != null)
            {
                // Every event carries the view's current sharing flag as its last argument.
                handler(rentedChunksListWindowActionType, chunkPositions, rentDays, price, title, _view.IsSharingChunksWithFriends);
            }
        }

        private void OnClosed(RentedChunksListWindowActionType rentedChunksListWindowActionType, Vector2i chunkPosition, int rentDays = 0, long price = 0, string title = null)
        {
            // Wraps the single position in a one-element list so all actions share one event
            // signature.
            OnClosed(rentedChunksListWindowActionType, new List<Vector2i>() { chunkPosition }, rentDays, price, title);
        }

        private void ShowSlider()
        {
            // SliderWindowControllerOnClosed detaches itself, so each slider showing is answered
            // once.
            _windowsService.SliderWindowController.Closed += SliderWindowControllerOnClosed;

            long totalPrice = _totalPriceOfSelectedChunks;
            int maxRentDays = _toolsService.SetupProtocolSettings.MaxChunkRentDays;
            // Example: a setting of 30 days at 50 per day costs 1500. With 600 coins this becomes
            // floor(30 × 600 / 1500) = 12 days. When all 30 days are affordable, no scaling is
            // done.
            if (totalPrice * maxRentDays > _account.Coins)
                maxRentDays = MathU.FloorToInt(maxRentDays * (1.0f * _account.Coins / ((totalPrice * maxRentDays))));

            // The slider range stays 1 to the full configured maximum. The affordable day count
            // goes in the third argument, or 1 in underground builds.
            _windowsService.SliderWindowController.Show(1, _toolsService.SetupProtocolSettings.MaxChunkRentDays, Constants.IsUndergroundBuild ? 1 : maxRentDays, _totalPriceOfSelectedChunks);
        }
    }
}
