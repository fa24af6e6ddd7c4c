/*
 * Runs the creative-mode HUD on top of the shared HUD base. It adds the chunk-rent drop-down (the
 * TTL controller) and the map, rent-chunk and rented-chunks-list windows, and turns their results
 * into public events such as RentChunksClicked, TeleportToChunk and RemoveChunkRent for outside
 * code to act on. The three windows are created on first use through the view controller factory.
 * Opening one hides the HUD and subscribes to its Closed event, whose handler either calls
 * Show(false) to bring the HUD back or raises an event. A rent request stores a deferred analytics
 * action that ProcessRentChunkSucceededEvent later runs once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Planet.Controller.Audio;
using Planet.Controller.Entity;
using Planet.Controller.Game.DebugPanel;
using Planet.Controller.Game.GameMenu;
using Planet.Controller.Game.HUD.ChatMessagesWindow;
using Planet.Controller.Game.HUD.PositionInfo;
using Planet.Controller.Game.HUD.SystemMessagesWindow;
using Planet.Controller.Game.HUD.TopButtons;
using Planet.Controller.Game.HUD.TTL;
using Planet.Controller.Game.RentChunk;
using Planet.Controller.Game.Toolbox;
using Planet.Controller.Game.Windows.ListWindows.RentedChunksListWindow;
using Planet.Controller.Game.Windows.MapWindow;
using static Planet.Enums.LangResources;
using Planet.Model.Map;
using Planet.Model.Options;
using Planet.Scripts.Enums.View;
using Planet.Service.EntityPool;
using Planet.Service.Friendship;
using Planet.Service.ModalWindowsService;
using Planet.Service.RentChunk;
using Planet.Service.Tools;
using Planet.Service.TopNotification;
using Planet.Service.UserInput;
using Planet.Tools;
using Planet.Tools.Map;
using Planet.View;
using Planet.View.Game.HUD.Controls;
using Planet.View.Shared.ToolButton;
using Planet.View.UIRootInheritor;
using Uniject.Interface;
using Action = System.Action;
using RentedChunksHighlightStatus = Planet.Enums.View.RentedChunksHighlightStatus;
using Planet.Service.Options;
using Planet.Enums.View;

namespace Planet.Controller.Game.HUD
{
    public class CreativeHUDController : HUDController, ICreativeHUDController
    {
        /// <summary>
        /// Carries the rental days, the chunk positions and whether the positions still need the
        /// coordinate offset removed. The flag is true only when the request comes from the
        /// rent-chunk window.
        /// </summary>
        public event Action<int, List<Vector2i>, bool> RentChunksClicked;
        public event Action RentChunkDisplayed;
        public event Action RentChunkClosed;
        public event Action<Vector2i, string> RentedChunkTitleChanged;
        public event Action<List<Vector2i>> RemoveChunkRent;
        public event Action<bool> HighlightChunkClicked;
        public event Action<bool> ChunkSharingOptionChanged;
        /// <summary>
        /// Created on first access, and the three window events are wired only at that moment, so
        /// these handlers are attached once for the controller's lifetime. Code that must not
        /// create the window, such as RefreshChunkRentability and Release, checks the backing field
        /// instead of this property.
        /// </summary>
        protected IRentChunkWindowController RentChunkWindowController
        {
            get
            {
                if (_rentChunkWindowController == null)
                {
                    _rentChunkWindowController = ViewControllerFactory.CreateRentChunkController();
                    _rentChunkWindowController.RentChunksClicked += RentChunkWindowControllerOnRentChunksWindowClicked;
                    _rentChunkWindowController.ChunkListButtonClicked += RentChunkWindowControllerOnChunkWindowListButtonClicked;
                    _rentChunkWindowController.GotoStoreSelected += RentChunkWindowControllerOnGoToStoreSelected;
                }
                return _rentChunkWindowController;
            }
        }

        /// <summary>
        /// Created on first access; its Closed handler is attached in ShowChunkListWindow rather
        /// than here.
        /// </summary>
        private IRentedChunksListWindowController RentedChunksListWindowController
        {
            get { return _rentedChunksListWindowController ?? (_rentedChunksListWindowController = ViewControllerFactory.CreateRentedChunksListWindowController()); }
        }

        /// <summary>
        /// Created on first access; ShowMapWindow subscribes to Closed on each display, and
        /// MapWindowControllerOnClosed unsubscribes as its first step.
        /// </summary>
        protected IMapWindowController MapWindowController
        {
            get { return _mapWindowController ?? (_mapWindowController = ViewControllerFactory.CreateMapViewController()); }
        }

        public event Action<Vector2i> TeleportToChunk;
        public event Action TeleportToSpawn;

        private readonly IAudioController _audioController;
        private readonly ICreativeToolboxController _toolboxController;
        private IRentChunkWindowController _rentChunkWindowController;
        private IRentedChunksListWindowController _rentedChunksListWindowController;
        protected ITTLController TtlController;
        /// <summary>
        /// Deferred analytics action, set when a rent or renewal is requested and run then cleared
        /// by ProcessRentChunkSucceededEvent, so only the most recent request is logged.
        /// </summary>
        private Action _flurryLogRentChunkInfo;
        /// <summary>
        /// Starts true; SetMapSupport(false) turns ShowMapWindow into a no-op and is also passed to
        /// the game menu.
        /// </summary>
        private bool _mapSupported = true;
        /// <summary>
        /// Null means not configured yet; the ChunkRentEnabled setter accepts only the first
        /// assignment.
        /// </summary>
        private bool? _chunkRentEnabled;
        private readonly ICreativeGameMenuController _creativeGameMenuController;
        private IMapWindowController _mapWindowController;
        private IRentChunkService _rentChunkService;

        /// <summary>
        /// Handles the chunk-rent suggestion banner. Positive opens the rent window with the
        /// suggested chunk preselected if it still exists and isn't disposed, and with no selection
        /// otherwise. Negative tells the service to ignore the suggestion. Any other button throws,
        /// so Neutral is not expected from this dialog.
        /// </summary>
        private void TopNotificationDialogControllerOnClicked(TopNotificationSource topNotificationSource, WindowButtonType windowButtonType)
        {
            switch (windowButtonType)
            {
                case WindowButtonType.Positive:
                    if (_rentChunkService.Model.LastChunkRentSuggestion == null ||
                        _rentChunkService.Model.LastChunkRentSuggestion.IsDisposed)
                    {
                        ShowRentChunkWindow();
                    }
                    else
                    {
                        var selectedChunk = new List<IChunk>
                                            {
                                                _rentChunkService.Model.LastChunkRentSuggestion
                                            };

                        ShowRentChunkWindow(selectedChunks: selectedChunk);
                    }
                    break;
                case WindowButtonType.Negative:
                    _rentChunkService.IgnoreLastChunkRentSuggestion();
                    break;
                default:
                    throw new ArgumentOutOfRangeException("windowButtonType", windowButtonType, null);
            }
        }

        /// <summary>
        /// Takes the base dependencies plus the TTL, audio and rent-chunk services. The toolbox
        /// controller is cast to ICreativeToolboxController, so an instance without that interface
        /// fails here with InvalidCastException.
        /// </summary>
        public CreativeHUDController(
            IViewControllerFactory viewControllerFactory,
            ICreativePositionInfoController positionInfoController,
            IUserInputService userInputService,
            ICreativeTopButtonsController topButtonsController,
            IToolboxController toolboxController,
            IChatMessagesWindowController chatMessagesWindowController,
            ISystemMessagesWindowController systemMessagesWindowController,
            IControlsView controlsView,
            IAccount account,
            ITTLController ttlController,
            IWindowsService windowsService,
            IDebugPanelController debugPanelController,
            IAudioController audioController,
            IPlayerController playerController,
            ICreativeGameMenuController gameMenuController,
            IDelayedStartLauncher delayedStartLauncher,
            IViewStack viewStack,
            IUIRootInheritor uiRootInheritor,
            IEntityPoolService entityPoolService,
            IFriendshipService friendshipService,
            ITopNotificationService topNotificationService,
            IToolsService toolsService,
            IRentChunkService rentChunkService,
            IOptionsService optionService)
            : base(viewControllerFactory,
                positionInfoController,
                userInputService,
                topButtonsController,
                toolboxController,
                chatMessagesWindowController,
                systemMessagesWindowController,
                controlsView,
                account,
                windowsService,
                debugPanelController,
                playerController,
                gameMenuController,
                viewStack,
                delayedStartLauncher, 
                topNotificationService,
                uiRootInheritor,
                entityPoolService,
                friendshipService,
                toolsService,
                optionService)
        {
            _rentChunkService = rentChunkService;
            _toolboxController = (ICreativeToolboxController) toolboxController;
            TtlController = ttlController;
            _audioController = audioController;
            // Release removes this handler before it hands the service back.
            _rentChunkService.ChunkRentSuggestion += RentChunkServiceOnChunkRentSuggestion;
            TtlController.DropDownItemClicked += TtlControllerOnDropDownItemClicked;
            TtlController.DropDownStateChange += TtlControllerOnDropDownStateChange;
            positionInfoController.PositionBarClick += PositionInfoOnPositionBarClick;
            _creativeGameMenuController = gameMenuController;
            // Anchors the TTL view to the position info widget.
            ttlController.SetAnchor(positionInfoController.Widget);
        }

        /// <summary>
        /// Builds the banner text by inserting the suggested chunk's TTL string into the localized
        /// expiry message. It then shows a dialog with Rent and Ignore buttons routed to
        /// TopNotificationDialogControllerOnClicked. LastChunkRentSuggestion is read without a null
        /// check, so it must be set before the service raises this event.
        /// </summary>
        private void RentChunkServiceOnChunkRentSuggestion()
        {
            var message = string.Format(ChunkRent.ChangesWillExpire, _rentChunkService.Model.LastChunkRentSuggestion.StringTTL);
            TopNotificationService.ShowNotificationDialog(message, ChunkRent.Rent,
                ChunkRent.Ignore, TopNotificationDialogControllerOnClicked, TopNotificationSource.ChunkRent, null, true);
        }

        /// <summary>
        /// Opening or closing the TTL drop-down updates the dead area for that state and closes the
        /// top buttons' drop-down, so only one drop-down stays open at a time.
        /// </summary>
        private void TtlControllerOnDropDownStateChange(bool state)
        {
            UpdateDeadArea(state);
            TopButtonsController.HideDropDown();
        }

        /// <summary>
        /// Forwards only after chunk rent has been enabled; otherwise it logs an error and returns,
        /// as EnableManualHighlighting does.
        /// </summary>
        public void UpdateMyChunksDropDown(RentedChunksHighlightStatus rentedChunksHighlightStatus)
        {
            if (!ChunkRentEnabled)
            {
                SLogger.LogError(SLogger.LogComponents.GUI,
                    "This shouldn't happen! ChunkRentEnabled is false! [CreativeHUDController.UpdateMyChunksDropDown]");
                return;
            }
            TtlController.UpdateMyChunksDropDown(rentedChunksHighlightStatus);
        }

        /// <summary>
        /// Reading before any assignment returns false. The first assignment initializes the TTL
        /// controller with the value and, when the value is false, disables chunk rent in the game
        /// menu. Any later assignment only logs a warning and is ignored, even if the value
        /// differs.
        /// </summary>
        public bool ChunkRentEnabled
        {
            get { return _chunkRentEnabled ?? false; }

            set
            {
                if (_chunkRentEnabled != null)
                {
                    SLogger.LogWarning(SLogger.LogComponents.GUI, () => "This shouldn't happen! ChunkRentEnabled = value");
                    return;
                }
                _chunkRentEnabled = value;
                TtlController.Initialize(value);

                if (!value)
                {
                    _creativeGameMenuController.DisableChunkRent();
                }
            }
        }

        public void EnableManualHighlighting(bool enable)
        {
            if (!ChunkRentEnabled)
            {
                SLogger.LogError(SLogger.LogComponents.GUI,
                    "This shouldn't happen! ChunkRentEnabled is false! [CreativeHUDController.EnableManualHighlighting]");
                return;
            }
            TtlController.EnableManualHighlighting(enable);
        }

        protected override ReadyFlags AllReadyFlags
        {
            get { return ReadyFlags.PositionInfo | ReadyFlags.Chat | ReadyFlags.Toolbox | ReadyFlags.MediaShare | ReadyFlags.TopButtons; }
        }

        /// <summary>
        /// Appends the TTL controller's rectangle to the list returned by the base property.
        /// </summary>
        protected override List<UnityEngine.Rect> DeadAreas
        {
            get
            {
                var deadAreas = base.DeadAreas;
                deadAreas.Add(TtlController.DeadArea);
                return deadAreas;
            }
        }

        /// <summary>
        /// Maps each TTL drop-down button to its action. The two highlight buttons raise
        /// HighlightChunkClicked with true or false, and AutohideMyChunks opens the rent-chunk
        /// options group. Unknown button types are ignored rather than thrown, unlike in the window
        /// close handlers.
        /// </summary>
        private void TtlControllerOnDropDownItemClicked(RentChunkButtonType buttonType)
        {
            switch (buttonType)
            {
                case RentChunkButtonType.HighlightMyChunks:
                    OnHighlightChunkClicked(true);
                    break;
                case RentChunkButtonType.HideHighlightingMyChunks:
                    OnHighlightChunkClicked(false);
                    break;
                case RentChunkButtonType.RentChunk:
                    ShowRentChunkWindow();
                    break;
                case RentChunkButtonType.ChunkList:
                    ShowChunkListWindow();
                    break;
                case RentChunkButtonType.AutohideMyChunks:
                    ShowOptions(OptionsGroupType.RentChunk);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Raises the event only when it has subscribers; the other raisers below use the same null
        /// check.
        /// </summary>
        private void OnHighlightChunkClicked(bool enableHighlighting)
        {
            if (HighlightChunkClicked != null)
            {
                HighlightChunkClicked(enableHighlighting);
            }
        }

        private void OnRemoveChunkRent(List<Vector2i> chunkPositions)
        {
            if (RemoveChunkRent != null)
            {
                RemoveChunkRent(chunkPositions);
            }
        }

        private void RentChunkWindowControllerOnChunkWindowListButtonClicked()
        {
            ShowChunkListWindow();
        }

        /// <summary>
        /// removeCoordinatesOffset defaults to false, so renewals from the chunk list send their
        /// positions as they are, while the rent window passes true.
        /// </summary>
        private void OnRentChunksClicked(int days, List<Vector2i> chunkPositions, bool removeCoordinatesOffset = false)
        {
            if (RentChunksClicked != null)
            {
                RentChunksClicked(days, chunkPositions, removeCoordinatesOffset);
            }
        }

        /// <summary>
        /// Stores the flag for ShowMapWindow and the game menu, and passes it on to the position
        /// bar.
        /// </summary>
        public void SetMapSupport(bool supported)
        {
            _mapSupported = supported;
            PositionInfoController.SetMapSupport(supported);
        }

        /// <summary>
        /// Returns without hiding anything when the map is unsupported. Otherwise it hides the HUD
        /// and opens the map at the current chunk with the last map type saved in options.
        /// MapWindowControllerOnClosed then brings the HUD back or teleports.
        /// </summary>
        protected void ShowMapWindow()
        {
            if (_mapSupported == false)
            {
                return;
            }
            Hide();
            MapWindowController.Closed += MapWindowControllerOnClosed;
            MapWindowController.Show(CurrentChunkPosition, Common.Teleport, OptionsService.Options.LastMapType);
        }

        /// <summary>
        /// Called after the base in ShowMainViews and CloseMainViews, so the TTL view appears and
        /// closes together with the main HUD views.
        /// </summary>
        protected virtual void EnableTTLController(bool enable)
        {
            if (enable)
            {
                TtlController.ShowView();
            }
            else
            {
                TtlController.Close();
            }
        }

        /// <summary>
        /// Configures the creative menu before the base shows it. The chunk-list button appears
        /// only when at least one chunk is rented, and the map entry follows map support.
        /// </summary>
        protected override void ShowGameMenu()
        {
            _creativeGameMenuController.Initialize(ShouldShowChunkListButton, _mapSupported);
            base.ShowGameMenu();
        }

        protected override void ShowMainViews()
        {
            base.ShowMainViews();
            EnableTTLController(true);
        }


        /// <summary>
        /// Creative mode replaces the base notification with the creative spawn-zone message and no
        /// click source.
        /// </summary>
        protected override void ShowBuildZoneNotification()
        {
            TopNotificationService.ShowNotification(Planet.Enums.LangResources.Game.CreativeSpawnOccupiedZoneLeave, TopNotificationSource.None);
        }

        protected override void CloseMainViews()
        {
            base.CloseMainViews();
            EnableTTLController(false);
        }

        /// <summary>
        /// Stores the analytics logging for this request and raises RentChunksClicked with
        /// removeCoordinatesOffset set to true. The stored action captures the chunkPositions list,
        /// so it logs that list's contents as they are when ProcessRentChunkSucceededEvent runs.
        /// </summary>
        private void RentChunkWindowControllerOnRentChunksWindowClicked(int days,
                List<Vector2i> chunkPositions)
        {
            _flurryLogRentChunkInfo = () => FlurryLogRentChunkInfo(chunkPositions, days);
            OnRentChunksClicked(days, chunkPositions, true);
        }

        /// <summary>
        /// Keeps the two drop-downs exclusive: any state change of the top buttons' drop-down
        /// closes the TTL one.
        /// </summary>
        protected override void TopButtonsControllerOnDropDownStateChanged(bool state)
        {
            base.TopButtonsControllerOnDropDownStateChanged(state);
            TtlController.HideDropDown();
        }

        /// <summary>
        /// Opens the store with the total price reported by the rent window;
        /// StoreControllerOnClosed handles its closing.
        /// </summary>
        private void RentChunkWindowControllerOnGoToStoreSelected(long totalPrice)
        {
            StoreController.Show(totalPrice);
        }

        /// <summary>
        /// On Close, does nothing while other views remain on the view stack, so the view beneath
        /// stays up. With an empty stack it unsubscribes and shows the HUD. ShowRentChunk reopens
        /// the rent window with the previous selection restored and keeps the subscription.
        /// </summary>
        protected override void StoreControllerOnClosed(StoreControllerActionType storeControllerActionType)
        {
            switch (storeControllerActionType)
            {
                case StoreControllerActionType.Close:

                    if (ViewStack.Count > 0)
                    {
                        return;
                    }

                    StoreController.Closed -= StoreControllerOnClosed;
                    Show(false);
                    break;

                case StoreControllerActionType.ShowRentChunk:

                    ShowRentChunkWindow(true);
                    break;

                default:
                    throw new ArgumentOutOfRangeException("storeControllerActionType", storeControllerActionType, null);
            }
        }

        /// <summary>
        /// Unsubscribes first, because ShowMapWindow adds the handler on each display. Positive
        /// with a position teleports unless it matches the current chunk, in which case the HUD
        /// simply returns. Positive without a position shows a teleport error, and closing that
        /// error reopens the map. Negative returns to the HUD, and Neutral teleports to spawn.
        /// </summary>
        private void MapWindowControllerOnClosed(WindowButtonType buttonType, Vector2i? position)
        {
            MapWindowController.Closed -= MapWindowControllerOnClosed;
            switch (buttonType)
            {
                case WindowButtonType.Positive:
                    if (position.HasValue)
                    {
                        Hide();
                        // The event is logged before the same-chunk check, so choosing the current
                        // chunk is still recorded as a teleport.
                        AnalyticsWrapper.LogEventWithParameters("TeleportToChunk",
                            new Dictionary<string, string>
                            {
                                    {"coordinates", position.Value.ToString("{0}-{1}")}
                            });
                        // The map position is compared with the current chunk after its offset is
                        // removed. If both come to (3, 5), the HUD is shown again and no teleport
                        // event is raised.
                        if (position.Value.Equals(CoordinatesOffsetService.RemoveOffset(CurrentChunkPosition)) == false)
                        {
                            OnTeleportToChunk(position.Value);
                        }
                        else
                        {
                            Show(false);
                        }
                    }
                    else
                    {
                        WindowsService.MessageWindowController.ShowTeleportErrorMessage();
                        WindowsService.MessageWindowController.Closed += TeleportErrorMessageWindowControllerOnClosed;
                    }
                    break;
                case WindowButtonType.Negative:
                    Show(false);
                    break;
                case WindowButtonType.Neutral:
                    Hide();
                    AnalyticsWrapper.LogEvent("TeleportToSpawn");
                    OnTeleportToSpawn();
                    break;
            }
        }

        /// <summary>
        /// After the teleport error is dismissed, unsubscribes and reopens the map through the same
        /// path as a position bar click, including the click sound.
        /// </summary>
        private void TeleportErrorMessageWindowControllerOnClosed()
        {
            WindowsService.MessageWindowController.Closed -= TeleportErrorMessageWindowControllerOnClosed;
            PositionInfoOnPositionBarClick();
        }

        private void PositionInfoOnPositionBarClick()
        {
            _audioController.PlayButtonClick();
            ShowMapWindow();
        }

        /// <summary>
        /// Handles the three creative-only menu entries and passes every other button to the base.
        /// </summary>
        protected override void ProcessGameMenuButtonPressed(GameMenuButtonType gameMenuButtonType)
        {
            switch (gameMenuButtonType)
            {
                case GameMenuButtonType.Map:
                    ShowMapWindow();
                    break;
                case GameMenuButtonType.ChunkList:
                    ShowChunkListWindow();
                    break;
                case GameMenuButtonType.RentChunk:
                    ShowRentChunkWindow();
                    break;
                default:
                    base.ProcessGameMenuButtonPressed(gameMenuButtonType);
                    break;
            }
        }

        /// <summary>
        /// Hides the HUD and opens the list at the player's chunk. The Closed handler is removed
        /// before it is added, so repeated openings keep a single subscription.
        /// </summary>
        private void ShowChunkListWindow()
        {
            Hide();
            RentedChunksListWindowController.Show(PlayerController.ChunkPosition);
            RentedChunksListWindowController.Closed -= RentedChunksListWindowControllerOnClosed;
            RentedChunksListWindowController.Closed += RentedChunksListWindowControllerOnClosed;
        }

        /// <summary>
        /// First raises ChunkSharingOptionChanged if the sharing choice differs from the account's
        /// current setting, whatever action closed the window. RentAllClicked renews every rented
        /// chunk in the service model rather than the positions passed in. SetChunkTitle and
        /// TeleportToChunk use only chunkPositions[0], so they need a non-empty list. GoToStore
        /// opens the store with price times days; for example, 20 per day for 7 days gives 140.
        /// </summary>
        private void RentedChunksListWindowControllerOnClosed(RentedChunksListWindowActionType rentedChunksListWindowActionType,
            List<Vector2i> chunkPositions, int days, long price, string title, bool isSharingChunksWithFriends)
        {
            if (isSharingChunksWithFriends != Account.IsSharingChunksWithFriends)
            {
                OnChunkSharingOptionChanged(isSharingChunksWithFriends);
            }

            switch (rentedChunksListWindowActionType)
            {
                case RentedChunksListWindowActionType.Close:
                    Show(false);
                    break;
                case RentedChunksListWindowActionType.RenewChunkRent:
                    _flurryLogRentChunkInfo = () => FlurryLogRentChunkInfo(chunkPositions, days);
                    OnRentChunksClicked(days, chunkPositions);
                    break;
                case RentedChunksListWindowActionType.RentAllClicked:
                    _flurryLogRentChunkInfo = () => FlurryLogRentChunkInfo(days);
                    OnRentChunksClicked(days, _rentChunkService.Model.RentedChunks.Select(x => x.Position).ToList());
                    break;
                case RentedChunksListWindowActionType.SetChunkTitle:
                    OnRentedChunkTitleChanged(chunkPositions[0], title);
                    break;
                case RentedChunksListWindowActionType.TeleportToChunk:
                    // Clears every stacked view before the teleport or the return to the HUD.
                    ViewStack.Clear();
                    if (chunkPositions[0].Equals(CurrentChunkPosition))
                    {
                        Show(false);
                    }
                    else
                    {
                        // Teleporting to one of the player's own unexpired chunks skips the
                        // fullscreen ad.
                        if (_rentChunkService.IsChunkMineAndNotExpired(chunkPositions[0]))
                        {
                            AdsToolsController.SkipDisplayingFullscreenAd = true;
                        }
                        OnTeleportToChunk(chunkPositions[0]);
                    }
                    break;
                case RentedChunksListWindowActionType.RemoveChunkRent:
                    OnRemoveChunkRent(chunkPositions);
                    break;
                case RentedChunksListWindowActionType.RentChunkClicked:
                    ShowRentChunkWindow();
                    break;
                case RentedChunksListWindowActionType.GoToStore:
                    StoreController.Show(price*days);
                    break;
                default:
                    throw new ArgumentOutOfRangeException("rentedChunksListWindowActionType", rentedChunksListWindowActionType, null);
            }
        }

        /// <summary>
        /// Hides the HUD only when the view stack is empty. With selectedChunks null,
        /// restoreSelectedChunks decides whether the earlier selection comes back. Otherwise the
        /// given chunks are preselected and restoreSelectedChunks is ignored. The window is centred
        /// on CentralMapChunkPosition and receives the player's current chunk and Y rotation.
        /// </summary>
        public void ShowRentChunkWindow(bool restoreSelectedChunks = false, List<IChunk> selectedChunks = null)
        {
            if (ViewStack.Count == 0)
            {
                Hide();
            }
            OnRentChunkDisplayed();
            if (selectedChunks == null)
            {
                RentChunkWindowController.Show(CentralMapChunkPosition, CurrentChunkPosition, PlayerController.GetCurrentRotationY(), restoreSelectedChunks);
            }
            else
            {
                RentChunkWindowController.Show(CentralMapChunkPosition, CurrentChunkPosition, PlayerController.GetCurrentRotationY(), selectedChunks);
            }

            // Subscribes on every display after removing any earlier subscription, so repeated
            // displays keep a single subscription.
            RentChunkWindowController.Closed -= RentChunkControllerOnClosed;
            RentChunkWindowController.Closed += RentChunkControllerOnClosed;
        }

        /// <summary>
        /// Stores the new centre even when the window is closed, so the next ShowRentChunkWindow
        /// uses it. An open window is redrawn with its selection restored. Reading IsShown through
        /// the property creates and wires the window if it does not exist yet.
        /// </summary>
        public void RefreshRentChunkWindow(Vector2i centralChunk)
        {
            CentralMapChunkPosition = centralChunk;
            if (RentChunkWindowController.IsShown)
            {
                RentChunkWindowController.Show(CentralMapChunkPosition, CurrentChunkPosition, PlayerController.GetCurrentRotationY(), true);
            }
        }

        /// <summary>
        /// Raises RentChunkClosed first on every close. If other views are stacked, a Close just
        /// returns to them, while a teleport clears the stack and goes on. With an empty stack,
        /// Close shows the HUD. TeleportToChunk reshows the HUD when the target equals the current
        /// chunk without its offset, and otherwise teleports, skipping the fullscreen ad for the
        /// player's own unexpired chunk.
        /// </summary>
        private void RentChunkControllerOnClosed(RentChunkWindowActionType type, Vector2i position)
        {
            OnRentChunkClosed();
            if (ViewStack.Count > 0)
            {
                if (type == RentChunkWindowActionType.TeleportToChunk)
                {
                    ViewStack.Clear();
                }
                else
                {
                    return;
                }
            }
            switch (type)
            {
                case RentChunkWindowActionType.Close:
                    Show(false);
                    break;
                case RentChunkWindowActionType.TeleportToChunk:
                    if (position == CoordinatesOffsetService.RemoveOffset(CurrentChunkPosition))
                    {
                        Show(false);
                    }
                    else
                    {
                        if (_rentChunkService.IsChunkMineAndNotExpired(position))
                        {
                            AdsToolsController.SkipDisplayingFullscreenAd = true;
                        }
                        OnTeleportToChunk(position);
                    }
                    break;
                default:
                    throw new ArgumentOutOfRangeException("type", type, null);
            }
        }

        protected override Planet.Enums.GameType Type
        {
            get { return Planet.Enums.GameType.Creative; }
        }

        /// <summary>
        /// True only when the service model lists at least one rented chunk.
        /// </summary>
        protected override bool ShouldShowChunkListButton
        {
            get { return _rentChunkService.Model.RentedChunks.Count > 0; }
        }

        /// <summary>
        /// After base initialization, sets a null vertical parent for the system messages window,
        /// then checks the rent state. Expired chunks take priority over chunks expiring soon, and
        /// either case hides the HUD and shows the matching dialog. With neither, the method
        /// returns before subscribing, so the dialog handler is attached only when a dialog was
        /// shown.
        /// </summary>
        public override void Initialize(Model.Inventory.IInventoryPlayer inventory)
        {
            base.Initialize(inventory);
            SystemMessagesWindowController.SetVerticalParent(null);

            if (_rentChunkService.Model.HasExpiredChunks == true)
            {
                Hide();
                WindowsService.DialogWindowController.ShowExpiredChunksDialog();
            }
            else if (_rentChunkService.Model.HasChunksExpiringSoon == true)
            {
                Hide();
                WindowsService.DialogWindowController.ShowChunksWillExpireSoonDialog();
            }
            else
            {
                return;
            }
            WindowsService.DialogWindowController.Closed += ExpiredChunksDialogOnClosed;
        }

        /// <summary>
        /// Unsubscribes, then Positive opens the rented-chunks list and any other button returns to
        /// the HUD.
        /// </summary>
        private void ExpiredChunksDialogOnClosed(WindowButtonType windowButtonType)
        {
            WindowsService.DialogWindowController.Closed -= ExpiredChunksDialogOnClosed;
            if (windowButtonType == WindowButtonType.Positive)
            {
                ShowChunkListWindow();
            }
            else
            {
                Show(false);
            }
        }

        /// <summary>
        /// TTL colours are updated only when chunk rent is enabled; Release calls this with white
        /// to reset the colours.
        /// </summary>
        protected override void SetComponentsColor(UnityEngine.Color color)
        {
            base.SetComponentsColor(color);
            if (ChunkRentEnabled)
            {
                TtlController.UpdateHudColors(color);
            }
        }

        /// <summary>
        /// Lets the rent window react to the success first. It then runs the analytics action
        /// stored by the last rent or renewal request and clears it, so a second success without a
        /// new request only logs a warning.
        /// </summary>
        public void ProcessRentChunkSucceededEvent()
        {
            RentChunkWindowController.ProcessRentChunkSucceededEvent();
            if (_flurryLogRentChunkInfo == null)
            {
                SLogger.LogWarning(() => "_flurryLogRentChunkInfo is null!");
                return;
            }
            _flurryLogRentChunkInfo();
            _flurryLogRentChunkInfo = null;
        }

        /// <summary>
        /// Checks the field rather than the property, so a rentability change does not create the
        /// window just to refresh it.
        /// </summary>
        public void RefreshChunkRentability(IChunk chunk)
        {
            if (_rentChunkWindowController != null)
            {
                RentChunkWindowController.RefreshChunkRentability(chunk);
            }
        }

        protected virtual void OnRentChunkDisplayed()
        {
            if (RentChunkDisplayed != null)
            {
                RentChunkDisplayed();
            }
        }

        /// <summary>
        /// Resets colours, detaches the map handler if the map window exists, drops all subscribers
        /// of the public events and unsubscribes from the rent service. The base result list is
        /// extended with the TTL controller, the rent service and whichever rent windows were
        /// created, and those fields are nulled. Other methods dereference these fields without
        /// checks, so the controller must not be used after this call.
        /// </summary>
        public override IList<IReleasable> Release()
        {
            SetComponentsColor(UnityEngine.Color.white);
            if (_mapWindowController != null)
            {
                MapWindowController.Closed -= MapWindowControllerOnClosed;
            }
            TeleportToSpawn = null;
            TeleportToChunk = null;
            RentChunksClicked = null;
            RentChunkDisplayed = null;
            HighlightChunkClicked = null;
            RentChunkClosed = null;
            RentedChunkTitleChanged = null;
            RemoveChunkRent = null;
            ChunkSharingOptionChanged = null;
            _rentChunkService.ChunkRentSuggestion -= RentChunkServiceOnChunkRentSuggestion;
            var result = base.Release();
            result.Add(TtlController);
            result.Add(_rentChunkService);
            _rentChunkService = null;
            TtlController = null;
            if (_rentChunkWindowController != null)
            {
                result.Add(_rentChunkWindowController);
                _rentChunkWindowController = null;
            }
            if (_rentedChunksListWindowController != null)
            {
                result.Add(_rentedChunksListWindowController);
                _rentedChunksListWindowController = null;
            }
            return result;
        }

        /// <summary>
        /// Forwards to the toolbox that the constructor cast to the creative interface.
        /// </summary>
        public void DeselectHotbarButton(IToolButton button)
        {
            _toolboxController.DeselectHotbarButton(button);
        }

        /// <summary>
        /// Does nothing after Release, when TtlController is null; the status defaults to
        /// AvailableForRent.
        /// </summary>
        public void UpdateTTLInfo(string ttl,
            ChunkRentStatus rentStatus = ChunkRentStatus.AvailableForRent)
        {
            if (TtlController != null)
            {
                TtlController.UpdateTTLInfo(ttl, rentStatus);
            }
        }

        protected virtual void OnRentedChunkTitleChanged(Vector2i chunkPosition, string title)
        {
            if (RentedChunkTitleChanged != null)
            {
                RentedChunkTitleChanged(chunkPosition, title);
            }
        }

        /// <summary>
        /// Logs a renewal of all rented chunks. It sends one summary event with the rented chunk
        /// count and days (3 chunks for 7 days gives "Chunks_3_Repeat_7") and one detailed event
        /// per chunk, such as "Chunk_10_-4_Repeat_7". The count and positions are read from the
        /// model when the action runs, not when the renewal was requested.
        /// </summary>
        private void FlurryLogRentChunkInfo(int days)
        {
            AnalyticsWrapper.LogEventWithParameters("GeneralRentChunksInfo", new Dictionary<string, string>
            {
                {
                    "repeat", String.Format("Chunks_{0}_Repeat_{1}", _rentChunkService.Model.RentedChunks.Count, days)
                }
            });

            for (var i = 0; i < _rentChunkService.Model.RentedChunks.Count; i++)
            {
                AnalyticsWrapper.LogEventWithParameters("DetailedRentChunksInfo", new Dictionary<string, string>
                {
                    {
                        "repeat",
                        String.Format("Chunk_{0}_{1}_Repeat_{2}",
                            _rentChunkService.Model.RentedChunks[i].Position.X,
                            _rentChunkService.Model.RentedChunks[i].Position.Z, days)
                    }
                });
            }
        }

        /// <summary>
        /// Logs a rent or renewal of specific chunks under the "rent" key. For example, 2 chunks
        /// for 30 days gives "Chunks_2_Rent_30", plus one "Chunk_X_Z_Rent_30" event per position.
        /// </summary>
        private void FlurryLogRentChunkInfo(List<Vector2i> chunkPosition, int days)
        {
            AnalyticsWrapper.LogEventWithParameters("GeneralRentChunksInfo", new Dictionary<string, string>
            {
                {"rent", String.Format("Chunks_{0}_Rent_{1}", chunkPosition.Count, days)}
            });

            for (var i = 0; i < chunkPosition.Count; i++)
            {
                AnalyticsWrapper.LogEventWithParameters("DetailedRentChunksInfo", new Dictionary<string, string>
                {
                    {
                        "rent",
                        String.Format("Chunk_{0}_{1}_Rent_{2}", chunkPosition[i].X, chunkPosition[i].Z, days)
                    }
                });
            }
        }

        protected void OnTeleportToChunk(Vector2i chunkPos)
        {
            if (TeleportToChunk != null)
            {
                TeleportToChunk(chunkPos);
            }
        }

        protected virtual void OnChunkSharingOptionChanged(bool isSharingChunksWithFriends)
        {
            if (ChunkSharingOptionChanged != null)
            {
                ChunkSharingOptionChanged(isSharingChunksWithFriends);
            }
        }

        protected virtual void OnRentChunkClosed()
        {
            if (RentChunkClosed != null)
            {
                RentChunkClosed();
            }
        }

        /// <summary>
        /// Lets the base handle the click first. Only for chunk-rent notifications whose metadata
        /// is the rented-chunk message string does it open the rent window; other metadata is
        /// ignored.
        /// </summary>
        protected override void TopNotificationControllerOnClicked(TopNotificationSource source, object metaData)
        {
            base.TopNotificationControllerOnClicked(source, metaData);
            if (source == TopNotificationSource.ChunkRent)
            {
                var message = metaData as string;
                if (message == Messages.RentedChunkMessage)
                {
                    ShowRentChunkWindow();
                }
            }
        }

        /// <summary>
        /// Closes the TTL drop-down along with the base drop-downs.
        /// </summary>
        protected override void HideDropDowns()
        {
            base.HideDropDowns();
            TtlController.HideDropDown();
        }

        private void OnTeleportToSpawn()
        {
            if (TeleportToSpawn != null)
            {
                TeleportToSpawn();
            }
        }
    }
}
