/*
 * Coordinates the game's heads-up display with the windows opened from it. Opening the menu,
 * store, options, chat input, help, chat filter, friends, players list or user info calls Hide,
 * and each of those windows' close handlers brings the HUD back with Show(false), either directly
 * or through TeleportToUser. The secondary windows are built through the factory on first use and
 * kept for reuse. Readiness builds up bit by bit until the subclass's AllReadyFlags are all
 * present. Input dead areas are rebuilt whenever a drop-down, notification, banner, toolbox window
 * or readiness changes, and a banner's offset shifts every widget.
 */
using System;
using System.Collections.Generic;
using Planet.Ads;
using Planet.Controller.Entity;
using Planet.Controller.Friendship;
using Planet.Controller.Game.DebugPanel;
using Planet.Controller.Game.GameMenu;
using Planet.Controller.Game.HUD.ChatMessagesWindow;
using Planet.Controller.Game.HUD.FilterChatWindow;
using Planet.Controller.Game.HUD.FPS;
using Planet.Controller.Game.HUD.MediaShare;
using Planet.Controller.Game.HUD.PositionInfo;
using Planet.Controller.Game.HUD.SystemMessagesWindow;
using Planet.Controller.Game.HUD.TopButtons;
using Planet.Controller.Game.Toolbox;
using Planet.Controller.Game.Windows.ListWindows.PlayersList;
using Planet.Controller.Game.Windows.UserInfoWindow;
using Planet.Controller.Shared.AdsTools;
using Planet.Controller.Shared.ControlsHelp;
using Planet.Controller.Shared.Options;
using Planet.Controller.Shared.Windows.ChatInputWindow;
using Planet.Controller.Store;
using Planet.Enums;
using Planet.Enums.View;
using Planet.Model.Inventory;
using Planet.Model.Network.Multiplayer;
using Planet.Model.Options;
using Planet.Model.View.Friendship;
using Planet.Scripts.Enums.View;
using Planet.Service.EntityPool;
using Planet.Service.Friendship;
using Planet.Service.Map;
using Planet.Service.ModalWindowsService;
using Planet.Service.Options;
using Planet.Service.TopNotification;
using Planet.Service.Tools;
using Planet.Service.UserInput;
using Planet.Tools.Map;
using Planet.Tools.NGUIExtensions;
using Planet.View;
using Planet.View.Game.HUD.Controls;
using Planet.View.Game.HUD.MediaShare;
using Planet.View.Shared.ToolButton;
using Planet.View.UIRootInheritor;
using protocol;
using Uniject.Interface;
using UnityEngine;

namespace Planet.Controller.Game.HUD
{
    /// <summary>
    /// Base heads-up display. Owns the widgets every mode shares (position bar, top buttons,
    /// toolbox, chat, system messages, media share, FPS) and the windows opened from them (game
    /// menu, store, options, friends, players list, controls help). Hiding the HUD closes the main
    /// views and pauses input; showing it again restores both. Ready is raised once every part
    /// named by AllReadyFlags has reported ready.
    /// </summary>
    public abstract class HUDController : IHUDController
    {
        /// <summary>
        /// Parts of the HUD that report ready on their own.
        /// </summary>
        [Flags]
        public enum ReadyFlags
        {
            /// <summary>
            /// Each part has its own bit, so reports combine into one mask in _readyFlags. None is
            /// the state Initialize resets to.
            /// </summary>
            None = 0,
            PositionInfo = 1,
            Chat = 2,
            Toolbox = 4,
            MediaShare = 8,
            TopButtons = 16
        }

        /// <summary>
        /// Screen height at which the widgets keep their authored size. Taller screens scale them
        /// up in proportion, and shorter ones keep scale 1 (see ScaleToolbox in the constructor).
        /// </summary>
        private const float ReferenceScreenHeight = 480f;
        /// <summary>
        /// Chat text width, a touch collider 40 units wider than the text, and the visible height.
        /// All three are handed to the chat window in Initialize and are also used for its anchor
        /// offsets.
        /// </summary>
        private const int ChatWidth = 420;
        private const int ChatColliderWidth = 460;
        private const int ChatMaxVisibleHeight = 160;
        /// <summary>
        /// Limits for the system messages: how many are shown at once, how many lines they take,
        /// and for how many seconds each stays. They are passed unchanged to
        /// SystemMessagesWindowController.Initialize.
        /// </summary>
        private const int SystemMessagesMaxCount = 4;
        private const int SystemMessagesMaxLines = 6;
        private const int SystemMessagesShowTimeInSecs = 5;
        /// <summary>
        /// Shifting a chunk coordinate left by 4 multiplies it by 16, the number of blocks along a
        /// chunk side. For example, chunk 3 starts at block 48.
        /// </summary>
        private const int ChunkSizeShift = 4;

        /// <summary>
        /// Tints applied to the top buttons, position bar and toolbox by
        /// UpdateHudColorByChunkRentStatus. Each tint matches one group of chunk rent statuses, and
        /// white is used for any other status.
        /// </summary>
        private static readonly Color DefaultHudColor = Color.white;
        private static readonly Color OwnChunkHudColor = new Color(0.55f, 1f, 0.55f);
        private static readonly Color ForeignChunkHudColor = new Color(1f, 0.55f, 0.55f);
        private static readonly Color SpawnZoneHudColor = new Color(1f, 0.85f, 0.4f);

        private readonly IAccount _account;
        private readonly IChatMessagesWindowController _chatMessagesWindowController;
        private readonly IControlsView _controlsView;
        private readonly IDebugPanelController _debugPanelController;
        private readonly IFriendshipService _friendshipService;
        private readonly IPositionInfoController _positionInfoController;
        private readonly IToolboxController _toolboxController;
        private readonly IUIRootInheritor _uiRootInheritor;

        private IChatInputWindowController _chatInputWindowController;
        private IControlsHelpController _controlsHelpController;
        private IFilterChatWindowController _filterChatWindowController;
        private IFriendshipController _friendshipController;
        private IOptionsController _optionsController;
        private IPlayersListWindowController _playersListWindowController;
        private IUserInfoWindowController _userInfoWindowController;

        /// <summary>
        /// Bits of the parts that have reported ready since the last Initialize. Bits outside
        /// AllReadyFlags are kept but ignored by SetReady's mask.
        /// </summary>
        private ReadyFlags _readyFlags;
        /// <summary>
        /// Set once the mask is complete, so Ready fires only once per Initialize even if parts
        /// report again.
        /// </summary>
        private bool _isReady;
        /// <summary>
        /// True from Show until Hide. When the HUD is hidden and no window is open, escape does
        /// nothing. A closing toolbox window restores the main views only if this is true.
        /// </summary>
        private bool _isShown;
        /// <summary>
        /// Tracks whether the main views are on screen. OptionsInitialize checks it so that turning
        /// FPS or chat on in the options does not show a widget while the HUD is hidden.
        /// </summary>
        private bool _mainViewsShown;
        /// <summary>
        /// Last drop-down state given to UpdateDeadArea. Recalculations caused by banners,
        /// notifications, readiness or the toolbox reuse it, so they don't re-enable the chat area
        /// under an open drop-down.
        /// </summary>
        private bool _dropDownShown;
        /// <summary>
        /// Current banner offset in pixels. It is handed to DontRemoveOffsetCondition when a zero
        /// offset arrives.
        /// </summary>
        private int _offset;
        private OffsetDirection _offsetDirection = OffsetDirection.None;
        /// <summary>
        /// Null until the first UpdatePositionInfo call. That first call therefore always counts as
        /// a change: it applies a colour but never shows the build-zone notice, because HasValue is
        /// false.
        /// </summary>
        private ChunkRentStatus? _chunkRentStatus;

        protected HUDController(
            IViewControllerFactory viewControllerFactory,
            IPositionInfoController positionInfoController,
            IUserInputService userInputService,
            ITopButtonsController topButtonsController,
            IToolboxController toolboxController,
            IChatMessagesWindowController chatMessagesWindowController,
            ISystemMessagesWindowController systemMessagesWindowController,
            IControlsView controlsView,
            IAccount account,
            IWindowsService windowsService,
            IDebugPanelController debugPanelController,
            IPlayerController playerController,
            IGameMenuController gameMenuController,
            IViewStack viewStack,
            IDelayedStartLauncher delayedStartLauncher,
            ITopNotificationService topNotificationService,
            IUIRootInheritor uiRootInheritor,
            IEntityPoolService entityPoolService,
            IFriendshipService friendshipService,
            IToolsService toolsService,
            IOptionsService optionsService)
        {
            ViewControllerFactory = viewControllerFactory;
            _positionInfoController = positionInfoController;
            UserInputService = userInputService;
            TopButtonsController = topButtonsController;
            _toolboxController = toolboxController;
            _chatMessagesWindowController = chatMessagesWindowController;
            SystemMessagesWindowController = systemMessagesWindowController;
            _controlsView = controlsView;
            _account = account;
            WindowsService = windowsService;
            _debugPanelController = debugPanelController;
            PlayerController = playerController;
            GameMenuController = gameMenuController;
            ViewStack = viewStack;
            DelayedStartLauncher = delayedStartLauncher;
            TopNotificationService = topNotificationService;
            _uiRootInheritor = uiRootInheritor;
            // Null where a mode has no friends (the tutorial).
            _friendshipService = friendshipService;
            ToolsService = toolsService;
            OptionsService = optionsService;

            // Example: a 1080-pixel-high screen gives 1080 / 480 = 2.25. A 360-pixel screen gives
            // 0.75, which is raised to 1. The value is computed once, from the screen at
            // construction time.
            ScaleToolbox = Mathf.Max(1f, Screen.height / ReferenceScreenHeight);

            // These three controllers are created by the HUD itself rather than injected. Their
            // events are subscribed below, and two of the three (MediaShare and FPS) are returned
            // by Release.
            MediaShareController = viewControllerFactory.CreateMediaShareController();
            FPSController = viewControllerFactory.CreateFPSController();
            AdsToolsController = viewControllerFactory.CreateAdsToolsController();

            // Every subscription made here is removed in Release, in the same order. Adding a
            // handler here needs a matching removal there.
            _positionInfoController.Ready += PositionInfoControllerOnReady;
            TopButtonsController.Ready += TopButtonsControllerOnReady;
            TopButtonsController.ButtonClick += TopButtonsControllerOnButtonClick;
            TopButtonsController.DropDownItemClicked += TopButtonsControllerOnDropDownItemClicked;
            TopButtonsController.DropDownStateChanged += TopButtonsControllerOnDropDownStateChanged;
            _toolboxController.Ready += ToolboxControllerOnReady;
            _toolboxController.WindowStateChanged += ToolboxControllerOnWindowStateChanged;
            _toolboxController.InventoryToolButtonClicked += ToolboxControllerOnInventoryToolButtonClicked;
            _chatMessagesWindowController.Ready += ChatMessagesWindowControllerOnReady;
            _chatMessagesWindowController.Resizing += ChatMessagesWindowControllerOnResizing;
            _chatMessagesWindowController.MessageClicked += ChatMessagesWindowControllerOnMessageClicked;
            MediaShareController.Ready += MediaShareControllerOnReady;
            MediaShareController.ActionPerformed += MediaShareControllerOnActionPerformed;
            GameMenuController.Closed += GameMenuControllerOnClosed;
            UserInputService.EscapePressed += ProcessEscapePressed;
            TopNotificationService.TopNotificationClicked += TopNotificationControllerOnClicked;
            TopNotificationService.WidgetChanged += TopNotificationServiceOnWidgetChanged;
            AdsToolsController.BackgroundStateChanged += AdsToolsControllerOnBackgroundStateChanged;
            AdsToolsController.DeadAreaChanged += AdsToolsControllerOnDeadAreaChanged;
            // Friendship events are wired only when a friendship service exists. Release applies
            // the same null check.
            if (_friendshipService != null)
            {
                _friendshipService.FriendListUpdated += FriendshipServiceOnFriendListUpdated;
                _friendshipService.Chatted += FriendshipServiceOnChatted;
            }
        }

        #region events

        /// <summary>
        /// All public events are set to null in Release, which drops every outside subscriber.
        /// </summary>
        public event Action<string> ChatMessageSent;
        public event Action<bool> MainViewsStateChanged;
        public event Action PlayerRespawn;
        public event Action QuitMenuItemPressed;
        public event Action<bool> StateChanged;
        public event Action<MediaShareAction> MediaShareActionPerformed;
        public event Action<IToolButton, bool> ToolButtonClicked;
        public event Action Ready;
        public event Action<bool> UserInputStateChanged;
        public event Action<long> TeleportToPlayer;
        public event Action<OptionsItemType> OptionsWindowClosed;
        public event Action RequestPlayersList;

        #endregion

        #region properties

        /// <summary>
        /// Read from the toolbox after CalculateHotbarSize has laid out the hotbar.
        /// SelectHotbarItem uses it as its upper bound.
        /// </summary>
        public int HotbarSize
        {
            get { return _toolboxController.HotbarSize; }
        }

        /// <summary>
        /// Holds the chunk exactly as received, with the map offset still applied. The position bar
        /// shows the chunk only after RemoveOffset.
        /// </summary>
        public Vector2i CurrentChunkPosition { get; set; }

        /// <summary>
        /// Centre of the loaded map, as last given to UpdatePositionInfo.
        /// </summary>
        protected Vector2i CentralMapChunkPosition { get; set; }

        /// <summary>
        /// Parts that must report ready before the HUD raises Ready.
        /// </summary>
        protected abstract ReadyFlags AllReadyFlags { get; }

        /// <summary>
        /// The type's name selects the store and options bindings, and ListWindowsBindingName maps
        /// it to a players-list variant.
        /// </summary>
        protected abstract GameType Type { get; }

        /// <summary>
        /// Banner types this HUD lets the ads tools show.
        /// </summary>
        protected virtual AdsType EnabledAdsTypes
        {
            get { return AdsType.Banner; }
        }

        /// <summary>
        /// Where the FPS counter sits: below the left end of the menu buttons.
        /// </summary>
        protected virtual AnchorAdvanced FPSAnchor
        {
            get { return new AnchorAdvanced(TopButtonsController.MenuButtonsBackground, new[] { 0, 0, -30, 0 }, NGUIExtensions.AnchorRelative.LeftRightBottom); }
        }

        protected virtual bool ShouldShowChunkListButton
        {
            get { return false; }
        }

        /// <summary>
        /// Screen rectangles that belong to the HUD, where touches must not reach the world.
        /// </summary>
        protected virtual List<Rect> DeadAreas
        {
            // A new list is built on every read: the top buttons' areas first, then the toolbox,
            // position bar, media share and ads areas, then any notification areas. The chat area
            // is not included; UpdateDeadArea passes it separately.
            get
            {
                // Until the top buttons have laid out (their Ready), they claim no area.
                var deadAreas = new List<Rect>(TopButtonsController.DeadAreas ?? new List<Rect>())
                {
                    _toolboxController.DeadArea,
                    _positionInfoController.DeadArea,
                    MediaShareController.DeadArea,
                    AdsToolsController.DeadArea
                };
                deadAreas.AddRange(TopNotificationService.DeadAreas);
                return deadAreas;
            }
        }

        protected bool IsChatExpanded { get; private set; }

        /// <summary>
        /// The store once created; null until the store is first opened.
        /// </summary>
        protected IStoreController StoreControllerField { get; private set; }

        /// <summary>
        /// The first read creates the store with a binding named after Type, and later reads return
        /// the same instance. ToggleStore and Release read StoreControllerField instead, so they
        /// never create a store just to check it.
        /// </summary>
        protected IStoreController StoreController
        {
            get
            {
                if (StoreControllerField == null)
                {
                    StoreControllerField = ViewControllerFactory.CreateStoreController(Type.ToString());
                }
                return StoreControllerField;
            }
        }

        protected float ScaleToolbox { get; private set; }

        /// <summary>
        /// The position bar as the creative bar, which alone can switch the map button; null for
        /// the other bars.
        /// </summary>
        protected ICreativePositionInfoController PositionInfoController
        {
            // The as-cast gives null for position bars that are not the creative kind, so callers
            // must check for null.
            get { return _positionInfoController as ICreativePositionInfoController; }
        }

        protected ICoordinatesOffsetService CoordinatesOffsetService
        {
            get { return ToolsService.CoordinatesOffsetService; }
        }

        protected IAccount Account { get { return _account; } }
        protected IViewControllerFactory ViewControllerFactory { get; private set; }
        protected IUserInputService UserInputService { get; private set; }
        protected ITopButtonsController TopButtonsController { get; private set; }
        protected ISystemMessagesWindowController SystemMessagesWindowController { get; private set; }
        protected IWindowsService WindowsService { get; private set; }
        protected IPlayerController PlayerController { get; private set; }
        protected IGameMenuController GameMenuController { get; private set; }
        protected IViewStack ViewStack { get; private set; }
        protected IDelayedStartLauncher DelayedStartLauncher { get; private set; }
        protected ITopNotificationService TopNotificationService { get; private set; }
        protected IToolsService ToolsService { get; private set; }
        protected IOptionsService OptionsService { get; private set; }
        protected IMediaShareController MediaShareController { get; private set; }
        protected IFPSController FPSController { get; private set; }
        protected IAdsToolsController AdsToolsController { get; private set; }

        /// <summary>
        /// Built on first use and reused. ShowOptions re-attaches its Closed handler on every show,
        /// and the handler detaches itself.
        /// </summary>
        private IOptionsController OptionsController
        {
            get
            {
                if (_optionsController == null)
                {
                    _optionsController = ViewControllerFactory.CreateOptionsController(Type.ToString());
                }
                return _optionsController;
            }
        }

        private IControlsHelpController ControlsHelpController
        {
            get { return _controlsHelpController ?? (_controlsHelpController = ViewControllerFactory.CreateControlsHelpController()); }
        }

        /// <summary>
        /// Closed is subscribed only once, when the window is created, so ShowChatWindow never
        /// subscribes again. Release detaches it only if the window was ever created.
        /// </summary>
        private IChatInputWindowController ChatInputWindowController
        {
            get
            {
                if (_chatInputWindowController == null)
                {
                    _chatInputWindowController = ViewControllerFactory.CreateChatInputWindowController();
                    _chatInputWindowController.Closed += ChatInputWindowControllerOnClosed;
                }
                return _chatInputWindowController;
            }
        }

        private IFriendshipController FriendshipController
        {
            get { return _friendshipController ?? (_friendshipController = ViewControllerFactory.CreateFriendshipController()); }
        }

        private IFilterChatWindowController FilterChatWindowController
        {
            get { return _filterChatWindowController ?? (_filterChatWindowController = ViewControllerFactory.CreateFilterChatWindowController()); }
        }

        /// <summary>
        /// Players list and user info come in a creative and a survival variant; singleplayer and
        /// tutorial games use the variant of their own rules.
        /// </summary>
        private string ListWindowsBindingName
        {
            // Example: Creative and SingleplayerCreative map to "Creative". Every other type, such
            // as a singleplayer survival game, maps to "Survival".
            get
            {
                return Type == GameType.Creative || Type == GameType.SingleplayerCreative
                    ? GameType.Creative.ToString()
                    : GameType.Survival.ToString();
            }
        }

        private IPlayersListWindowController PlayersListWindowController
        {
            get
            {
                if (_playersListWindowController == null)
                {
                    // The list window's requests are forwarded through the HUD's own
                    // RequestPlayersList event. The subscription is made once, at creation.
                    _playersListWindowController = ViewControllerFactory.CreatePlayersListViewController(ListWindowsBindingName);
                    _playersListWindowController.RequestPlayersList += PlayersListWindowControllerOnRequestPlayersList;
                }
                return _playersListWindowController;
            }
        }

        private IUserInfoWindowController UserInfoWindowController
        {
            get
            {
                if (_userInfoWindowController == null)
                {
                    _userInfoWindowController = ViewControllerFactory.CreateUserInfoWindowController(ListWindowsBindingName);
                }
                return _userInfoWindowController;
            }
        }

        #endregion

        #region public methods

        /// <summary>
        /// Lays out the widgets for the inventory's hotbar and applies the options. The HUD stays
        /// hidden until Show.
        /// </summary>
        public virtual void Initialize(IInventoryPlayer inventory)
        {
            // Clearing both fields lets Ready fire again once the parts report after a new
            // Initialize.
            _readyFlags = ReadyFlags.None;
            _isReady = false;

            // Every widget gets the same scale before anything is laid out against the others.
            TopButtonsController.SetScale(ScaleToolbox);
            _toolboxController.SetScale(ScaleToolbox);
            _toolboxController.Initialize(inventory);
            _positionInfoController.SetScale(ScaleToolbox);
            MediaShareController.SetScale(ScaleToolbox);
            // Parenting the media share widget to the menu buttons' background makes it follow
            // that background.
            MediaShareController.SetParent(TopButtonsController.MenuButtonsBackground);

            // The chat starts ChatWidth wide and half the screen high. It is anchored to the
            // position bar's top-left, with offsets built from ChatWidth and ChatMaxVisibleHeight.
            _chatMessagesWindowController.Initialize(ChatWidth, ChatColliderWidth, new Vector2(ChatWidth, Screen.height / 2f), ChatMaxVisibleHeight,
                new AnchorAdvanced(_positionInfoController.Widget.cachedTransform, new[] { 0, ChatWidth, -ChatMaxVisibleHeight, 0 }, NGUIExtensions.AnchorRelative.TopLeft));
            // System messages pivot at their bottom and are placed against the hotbar widget, so
            // they sit relative to the hotbar.
            SystemMessagesWindowController.Initialize(SystemMessagesMaxCount, SystemMessagesMaxLines, SystemMessagesShowTimeInSecs, UIWidget.Pivot.Bottom, _toolboxController.HotbarWidget);

            FPSController.SetAnchor(FPSAnchor);
            // The debug panel is anchored to the UI root rather than to another widget.
            _debugPanelController.SetAnchor(_uiRootInheritor.Transform);
            AdsToolsController.Initialize(EnabledAdsTypes);

            // Left-hand mode is applied to both the toolbox layout and the input service, so touch
            // zones and buttons agree.
            _toolboxController.SetLeftHandMode(OptionsService.Options.IsLeftHandedMode);
            UserInputService.SetLeftHandMode(OptionsService.Options.IsLeftHandedMode);
            _positionInfoController.EnablePrivilegeLabel(_account.IsPrivilegeStatus);
            // Any nonzero confirmation code turns the top buttons' parental-control state on.
            TopButtonsController.SetParentalControl(OptionsService.Options.ParentalControlConfirmationCode != 0);

            // Called with its defaults, All and initialize true, so the chat filter flag is set
            // even when no chat option changed.
            OptionsInitialize();
        }

        /// <summary>
        /// Shows the HUD. With initialize the views are set up before they appear; otherwise the
        /// HUD returns as it was left.
        /// </summary>
        public void Show(bool initialize = false)
        {
            // A first show lays out the hotbar against the UI root and resets the toolbox and chat
            // size. Without initialize, the widgets keep their state from before Hide.
            if (initialize)
            {
                // The hotbar's buttons are laid out before the HUD is ready: Initialize fills them
                // with the inventory afterwards.
                _toolboxController.CalculateHotbarSize(new AnchorAdvanced(_uiRootInheritor.Transform, new[] { 0, 0, 0, 0 }, NGUIExtensions.AnchorRelative.LeftRightBottom), _uiRootInheritor.Transform);
                _toolboxController.Reset();
                _chatMessagesWindowController.ResetSize();
                IsChatExpanded = false;
            }

            // The state is set before the views appear. Input is re-enabled last, after
            // StateChanged.
            _isShown = true;
            ShowMainViews();
            ShowBanner();
            // False is passed because the drop-downs were closed by the Hide that preceded this
            // show.
            UpdateDeadArea(false);
            OnStateChanged(true);
            OnUserInputStateChanged(true);
        }

        public void Close()
        {
            // The HUD is hidden, and then the menu is closed with forcibly set to true. A normal
            // close would report Back, which ProcessGameMenuButtonPressed answers with
            // Show(false), bringing the HUD straight back.
            Hide();
            GameMenuController.Close(true);
            AdsToolsController.HideBanner();
        }

        public void AddChatMessage(ChatMessageType messageType, pPlayer author, string name, string message,
            MessageSpriteType messageSpriteType = MessageSpriteType.None, string lang = null)
        {
            // Stays null for messages without an author user. The chat's click handler ignores
            // null authors, so such lines open no user info.
            EnemyInfo enemy = null;
            if (author != null && author.user != null)
            {
                // Messages of muted players are dropped.
                if (OptionsService.Options.MutedEnemyIds.Contains(author.user.id))
                {
                    return;
                }
                // The nickname is preferred when the message carries one; otherwise the name
                // argument is used. A skin that is not given becomes -1.
                enemy = new EnemyInfo
                {
                    Id = author.user.id,
                    Name = author.user.nicknameSpecified ? author.user.nickname : name,
                    SkinId = author.user.skinSpecified ? author.user.skin : -1
                };
            }

            // Player messages in a language the player filtered out are dropped; system messages
            // always pass.
            if (messageType == ChatMessageType.Message && !string.IsNullOrEmpty(lang) &&
                OptionsService.Options.ChatFilterSelectedItems.Contains(lang))
            {
                return;
            }

            _chatMessagesWindowController.Add(messageType, enemy, name, message, messageSpriteType);
        }

        public void AddSystemMessage(string message, SystemMessagesType messagesType = SystemMessagesType.Warning,
            MessageSpriteType messageSpriteType = MessageSpriteType.None)
        {
            SystemMessagesWindowController.Add(message, messagesType, messageSpriteType);
        }

        public void ClearChatMessages()
        {
            _chatMessagesWindowController.ClearChat();
        }

        /// <summary>
        /// Shows or hides the aiming cross of the controls.
        /// </summary>
        public void EnableCross(bool value)
        {
            _controlsView.EnableCross(value);
        }

        public void EnableRecordingVideo()
        {
            MediaShareController.EnableRecordingVideo();
        }

        public void ResetVideoRecording()
        {
            MediaShareController.ResetVideoRecording();
        }

        /// <summary>
        /// Escape closes the topmost window; with none open it opens the game menu.
        /// </summary>
        public void ProcessEscapePressed()
        {
            ProcessEscapePressed(true);
        }

        /// <summary>
        /// Handles escape only when value is true, that is when no other handler took it.
        /// </summary>
        public void ProcessEscapePressed(bool value)
        {
            if (!value)
            {
                return;
            }

            // While a modal window is shown or a view is stacked, the HUD ignores escape.
            if (WindowsService.IsAnyModalWindowShown || ViewStack.Count > 0)
            {
                return;
            }

            if (GameMenuController.IsShown)
            {
                // A non-forced close makes the menu report Back. That report reaches
                // ProcessGameMenuButtonPressed, which shows the HUD again.
                GameMenuController.Close();
                return;
            }

            if (_toolboxController.WindowIsShowing)
            {
                _toolboxController.Close();
                return;
            }

            // Opening the menu is the last resort, and it happens only when the HUD is shown.
            if (_isShown)
            {
                ShowGameMenu();
            }
        }

        public void ScrollChat(float value)
        {
            _chatMessagesWindowController.Scroll(value);
        }

        /// <summary>
        /// Keys 1 to 9 pick the hotbar slot of the same number; other keys and slots past the
        /// hotbar are ignored.
        /// </summary>
        public void SelectHotbarItem(KeyCode keyCode)
        {
            // KeyCode digits are consecutive, so Alpha1 gives 0 and Alpha3 gives 2. Alpha0 gives a
            // negative index and is ignored.
            int index = keyCode - KeyCode.Alpha1;
            // The middle test caps the index at 8 (Alpha9). Example: with a 6-slot hotbar, Alpha8
            // gives 7, which is 6 or more and is ignored.
            if (index < 0 || index > KeyCode.Alpha9 - KeyCode.Alpha1 || index >= HotbarSize)
            {
                return;
            }

            IToolButton toolButton = _toolboxController.HotBarGetToolButtonByIndex(index);
            if (toolButton != null)
            {
                // Passing true reports the press as a hotbar click, the same as tapping the slot.
                OnToolButtonClicked(toolButton, true);
            }
        }

        public void DeselectAllHotbarButtons()
        {
            _toolboxController.DeselectAllHotbarButtons();
        }

        public void SetChatMessageWindowState()
        {
            _chatMessagesWindowController.SetToggleState();
        }

        public void ShowChatWindow()
        {
            // With chat disabled the HUD stays as it is and no input window is created.
            if (!OptionsService.Options.EnableChat)
            {
                return;
            }
            // The handler attached when the window was created brings the HUD back and sends any
            // message.
            Hide();
            ChatInputWindowController.ShowChatInput();
        }

        public void ShowControlsHelp()
        {
            Hide();
            // The handler detaches itself when the help closes and then shows the HUD.
            ControlsHelpController.Closed += ControlsHelpControllerOnClosed;
            ControlsHelpController.Show(true);
        }

        public void ToggleControlsHelp()
        {
            // The field is checked directly, so toggling never creates the help window just to
            // close it.
            if (_controlsHelpController != null && _controlsHelpController.IsShown)
            {
                _controlsHelpController.Close();
            }
            else
            {
                ShowControlsHelp();
            }
        }

        public void ShowInventory()
        {
            _toolboxController.ShowInventory();
        }

        public void ShowServerMessage(string message)
        {
            TopNotificationService.ShowNotification(message);
        }

        public virtual void ShowStore()
        {
            Hide();
            // Removing the handler before adding it keeps exactly one subscription, however often
            // the store is opened.
            StoreController.Closed -= StoreControllerOnClosed;
            StoreController.Closed += StoreControllerOnClosed;
            // The store receives the inventory's item count lookup as a delegate.
            StoreController.Show(getItemCountFunc: PlayerController.InventoryController.GetItemCount);
        }

        public void ToggleStore()
        {
            // Reading the field leaves the store uncreated when it has never been opened;
            // ShowStore then creates it.
            if (StoreControllerField != null && StoreControllerField.IsShown)
            {
                StoreControllerField.Close();
            }
            else
            {
                ShowStore();
            }
        }

        public void UpdateHotBar()
        {
            _toolboxController.UpdateHotBar();
        }

        public void UpdateHotBar(int slot, bool isSelect = true)
        {
            _toolboxController.UpdateHotBar(slot, isSelect);
        }

        public void UpdatePositionInfo(float yaw, Vector2i centralMapChunkPosition, Vector2i chunkPosition, Vector3i localPosition,
            ChunkRentStatus chunkRentStatus)
        {
            // Both chunk positions are stored as received. Only the values shown to the player
            // have the offset removed.
            CentralMapChunkPosition = centralMapChunkPosition;
            CurrentChunkPosition = chunkPosition;

            // The bar shows positions as the player knows them, without the map's offset.
            Vector2i shownChunk = CoordinatesOffsetService.RemoveOffset(chunkPosition);
            // Example: shownChunk (3, -2) and local (5, 10, 7) give world (48 + 5, 10, -32 + 7) =
            // (53, 10, -25). The left shift keeps the sign of negative chunks.
            var worldPosition = new Vector3i((shownChunk.X << ChunkSizeShift) + localPosition.X, localPosition.Y,
                (shownChunk.Z << ChunkSizeShift) + localPosition.Z);
            _positionInfoController.Update(YawToDirection(yaw), shownChunk);
            _positionInfoController.UpdateLocalAndWorldPosition(localPosition, worldPosition);

            // The colour and the notice run only when the status changes, not on every position
            // update.
            if (_chunkRentStatus != chunkRentStatus)
            {
                // True only when the previous status was not buildable and the new one is.
                // Example: SpawnZone to RentedByCurrentPlayer gives true; RentedByCurrentPlayer to
                // SpawnZone gives false.
                bool leftBuildZone = _chunkRentStatus.HasValue && !IsBuildable(_chunkRentStatus.Value) && IsBuildable(chunkRentStatus);
                _chunkRentStatus = chunkRentStatus;
                UpdateHudColorByChunkRentStatus(chunkRentStatus);
                if (leftBuildZone)
                {
                    ShowBuildZoneNotification();
                }
            }
        }

        public void UpdatePlayers(List<pPlayer> enemyList)
        {
            // Players without a user record are skipped, so the list can end up shorter than
            // enemyList.
            var enemies = new List<EnemyInfo>(enemyList.Count);
            foreach (pPlayer player in enemyList)
            {
                if (player.user == null)
                {
                    continue;
                }
                enemies.Add(new EnemyInfo
                {
                    Id = player.user.id,
                    Name = player.user.nicknameSpecified ? player.user.nickname : null,
                    SkinId = player.user.skinSpecified ? player.user.skin : -1,
                    Alive = player.healthSpecified ? (bool?) (player.health > 0) : null,
                    IsOnline = true
                });
            }
            // The order comes from EnemyInfo's own comparison.
            enemies.Sort();
            PlayersListWindowController.UpdatePlayers(enemies);
        }

        /// <summary>
        /// Unsubscribes from every part and hands them to the caller for release.
        /// </summary>
        public virtual IList<IReleasable> Release()
        {
            _positionInfoController.Ready -= PositionInfoControllerOnReady;
            TopButtonsController.Ready -= TopButtonsControllerOnReady;
            TopButtonsController.ButtonClick -= TopButtonsControllerOnButtonClick;
            TopButtonsController.DropDownItemClicked -= TopButtonsControllerOnDropDownItemClicked;
            TopButtonsController.DropDownStateChanged -= TopButtonsControllerOnDropDownStateChanged;
            _toolboxController.Ready -= ToolboxControllerOnReady;
            _toolboxController.WindowStateChanged -= ToolboxControllerOnWindowStateChanged;
            _toolboxController.InventoryToolButtonClicked -= ToolboxControllerOnInventoryToolButtonClicked;
            _chatMessagesWindowController.Ready -= ChatMessagesWindowControllerOnReady;
            _chatMessagesWindowController.Resizing -= ChatMessagesWindowControllerOnResizing;
            _chatMessagesWindowController.MessageClicked -= ChatMessagesWindowControllerOnMessageClicked;
            MediaShareController.Ready -= MediaShareControllerOnReady;
            MediaShareController.ActionPerformed -= MediaShareControllerOnActionPerformed;
            GameMenuController.Closed -= GameMenuControllerOnClosed;
            UserInputService.EscapePressed -= ProcessEscapePressed;
            TopNotificationService.TopNotificationClicked -= TopNotificationControllerOnClicked;
            TopNotificationService.WidgetChanged -= TopNotificationServiceOnWidgetChanged;
            AdsToolsController.BackgroundStateChanged -= AdsToolsControllerOnBackgroundStateChanged;
            AdsToolsController.DeadAreaChanged -= AdsToolsControllerOnDeadAreaChanged;
            if (_friendshipService != null)
            {
                _friendshipService.FriendListUpdated -= FriendshipServiceOnFriendListUpdated;
                _friendshipService.Chatted -= FriendshipServiceOnChatted;
            }
            // These controllers are created on first use, so their handlers are removed only if
            // they exist.
            if (_chatInputWindowController != null)
            {
                _chatInputWindowController.Closed -= ChatInputWindowControllerOnClosed;
            }
            if (_playersListWindowController != null)
            {
                _playersListWindowController.RequestPlayersList -= PlayersListWindowControllerOnRequestPlayersList;
            }
            if (StoreControllerField != null)
            {
                StoreControllerField.Closed -= StoreControllerOnClosed;
            }

            ChatMessageSent = null;
            MainViewsStateChanged = null;
            PlayerRespawn = null;
            QuitMenuItemPressed = null;
            StateChanged = null;
            MediaShareActionPerformed = null;
            ToolButtonClicked = null;
            Ready = null;
            UserInputStateChanged = null;
            TeleportToPlayer = null;
            OptionsWindowClosed = null;
            RequestPlayersList = null;

            // Only these parts are returned to the caller for release. The view is not released
            // here.
            var releasable = new List<IReleasable>
            {
                _positionInfoController,
                TopButtonsController,
                _toolboxController,
                _chatMessagesWindowController,
                SystemMessagesWindowController,
                _debugPanelController,
                GameMenuController,
                MediaShareController,
                FPSController
            };
            return releasable;
        }

        #endregion

        #region protected methods

        /// <summary>
        /// Hides the HUD's views and pauses input, for a window that covers the game.
        /// </summary>
        protected void Hide()
        {
            // Drop-downs close first. The views then close, and then the listeners learn the HUD
            // is hidden and input is off.
            HideDropDowns();
            _isShown = false;
            CloseMainViews();
            OnStateChanged(false);
            OnUserInputStateChanged(false);
        }

        protected virtual void ShowMainViews()
        {
            // The flag is set before the views appear, so an options change applied during this
            // show sees the main views as shown.
            _mainViewsShown = true;
            _positionInfoController.ShowView();
            TopButtonsController.ShowView();
            _toolboxController.Show();
            _controlsView.Show();
            MediaShareController.ShowView();
            SystemMessagesWindowController.ShowView();
            // Chat and the FPS counter appear only when their options allow. The debug panel
            // controller itself refreshes only while shown.
            if (OptionsService.Options.EnableChat)
            {
                _chatMessagesWindowController.ShowView();
            }
            if (OptionsService.Options.EnableFPS)
            {
                FPSController.ShowView();
            }
            _debugPanelController.ShowView();
            OnMainViewsStateChanged(true);
        }

        protected virtual void CloseMainViews()
        {
            _mainViewsShown = false;
            _positionInfoController.Close(false);
            TopButtonsController.Close(false);
            _toolboxController.Close();
            _controlsView.Close();
            MediaShareController.Close(false);
            SystemMessagesWindowController.Close(false);
            _chatMessagesWindowController.Close(false);
            FPSController.Close(false);
            _debugPanelController.Close(false);
            OnMainViewsStateChanged(false);
        }

        protected virtual void ShowGameMenu()
        {
            // Hiding first takes the main views and input away before the menu appears over the
            // game.
            Hide();
            GameMenuController.ShowView();
        }

        protected virtual void ShowBanner()
        {
            AdsToolsController.ShowBanner();
        }

        protected virtual void ShowOptions(OptionsGroupType groupType = OptionsGroupType.Profile)
        {
            Hide();
            // The re-subscription keeps a single Closed handler across repeated opens. The handler
            // also removes itself when called.
            OptionsController.Closed -= OptionsControllerOnClosed;
            OptionsController.Closed += OptionsControllerOnClosed;
            OptionsController.ShowAndSelectGroup(groupType, true);
        }

        protected abstract void ShowBuildZoneNotification();

        /// <summary>
        /// Applies the changed options to the HUD; with initialize every option is applied as at
        /// start.
        /// </summary>
        protected virtual void OptionsInitialize(OptionsItemType changedOptions = OptionsItemType.All, bool initialize = true)
        {
            IOptions options = OptionsService.Options;
            // Each HasFlag test handles one option. Example: when only EnableFPS changed while the
            // HUD is hidden, the counter is closed, even if the option is on.
            if (changedOptions.HasFlag(OptionsItemType.EnableFPS))
            {
                if (options.EnableFPS && _mainViewsShown)
                {
                    FPSController.ShowView();
                }
                else
                {
                    FPSController.Close(false);
                }
            }
            if (changedOptions.HasFlag(OptionsItemType.EnableChat))
            {
                if (options.EnableChat && _mainViewsShown)
                {
                    // When chat is on but the HUD is hidden, nothing is shown here. ShowMainViews
                    // checks the option again when the HUD returns.
                    _chatMessagesWindowController.ShowView();
                }
                else if (!options.EnableChat)
                {
                    _chatMessagesWindowController.Close(false);
                }
            }
            if (changedOptions.HasFlag(OptionsItemType.ParentalControl))
            {
                TopButtonsController.SetParentalControl(options.ParentalControlConfirmationCode != 0);
            }
            // The chat filter flag is refreshed at initialization or when chat options changed.
            // FilterChatWindowControllerOnClosed refreshes it separately.
            if (initialize || changedOptions.HasFlag(OptionsItemType.EnableChat))
            {
                TopButtonsController.SetChatFilteredFlag(options.ChatFilterSelectedItems.Count > 0);
            }
            // The split-control and move-pad options go straight to the input service.
            if (changedOptions.HasFlag(OptionsItemType.SplitControls))
            {
                UserInputService.SetSplitControlMode(options.IsSplitControlMode);
            }
            if (changedOptions.HasFlag(OptionsItemType.HideMovePad))
            {
                UserInputService.SetJoystickVisibility(!options.HideMovePad);
            }
        }

        /// <summary>
        /// Moves the HUD away from a banner: offset pixels from the given side.
        /// </summary>
        protected virtual void SetOffset(int offset, OffsetDirection offsetDirection)
        {
            // A zero offset is ignored only if a subclass asks to keep the current one. The base
            // condition returns false, so here a zero offset is always applied.
            if (offset == 0 && DontRemoveOffsetCondition(_offset))
            {
                return;
            }
            _offset = offset;
            _offsetDirection = offsetDirection;
            TopButtonsController.SetOffset(offset);
            _positionInfoController.SetOffset(offset);
            _chatMessagesWindowController.SetOffset(offset);
            _toolboxController.SetOffset(offset);
            _controlsView.SetOffset(offset);
            UserInputService.SetOffset(offset);
            // Media share learns only whether any offset is present, not its size.
            MediaShareController.SetOffset(offset != 0);
            // The dead areas are rebuilt because the widgets moved. The stored drop-down state is
            // reused.
            UpdateDeadArea(_dropDownShown);
        }

        /// <summary>
        /// True keeps the current offset when the banner goes away.
        /// </summary>
        protected virtual bool DontRemoveOffsetCondition(int offset)
        {
            return false;
        }

        protected virtual void SetComponentsColor(Color color)
        {
            TopButtonsController.UpdateHudColors(color);
            _positionInfoController.UpdateHudColors(color);
            _toolboxController.SetColor(color);
        }

        protected virtual void UpdateHudColorByChunkRentStatus(ChunkRentStatus rentStatus)
        {
            switch (rentStatus)
            {
                // Bonus chunks share the own-chunk tint. Any status not listed gets white.
                case ChunkRentStatus.RentedByCurrentPlayer:
                case ChunkRentStatus.BonusChunk:
                    SetComponentsColor(OwnChunkHudColor);
                    break;
                case ChunkRentStatus.RentedByOtherPlayer:
                    SetComponentsColor(ForeignChunkHudColor);
                    break;
                case ChunkRentStatus.SpawnZone:
                    SetComponentsColor(SpawnZoneHudColor);
                    break;
                default:
                    SetComponentsColor(DefaultHudColor);
                    break;
            }
        }

        /// <summary>
        /// Gives the input service the HUD's dead areas; an open drop-down also blocks the chat
        /// area.
        /// </summary>
        protected void UpdateDeadArea(bool dropDownShown)
        {
            _dropDownShown = dropDownShown;
            // The chat's area is passed separately, so the next line can switch it off on its own.
            UserInputService.SetDeadAreas(DeadAreas, _chatMessagesWindowController.DeadArea);
            // While a drop-down is open the chat area is disabled, so touches there go to the
            // drop-down instead.
            UserInputService.SetChatDeadAreaEnabled(!dropDownShown);
        }

        protected virtual void HideDropDowns()
        {
            TopButtonsController.HideDropDown();
        }

        protected bool IsFriendOnline(long userId)
        {
            UserInfo userInfo;
            // Returns false when there is no friendship service or the user is unknown.
            return _friendshipService != null && _friendshipService.AllUsers.TryGetValue(userId, out userInfo) && userInfo.IsOnline;
        }

        /// <summary>
        /// Closes the windows and asks for the teleport; storeCloseAction and showSource say where
        /// the request came from.
        /// </summary>
        protected virtual void TeleportToUser(long userId, Action<StoreControllerActionType> storeCloseAction, string showSource)
        {
            // The caller's store handler is detached only when both the store and the handler
            // exist.
            if (StoreControllerField != null && storeCloseAction != null)
            {
                StoreControllerField.Closed -= storeCloseAction;
            }
            // Clearing the stack before Show(false) leaves no view over the HUD when the teleport
            // is requested.
            ViewStack.Clear();
            Show(false);
            if (TeleportToPlayer != null)
            {
                TeleportToPlayer(userId);
            }
        }

        protected virtual void ProcessGameMenuButtonPressed(GameMenuButtonType gameMenuButtonType)
        {
            switch (gameMenuButtonType)
            {
                // Back, Respawn and any unlisted button show the HUD again. Players list and
                // options hand over to another window and keep the HUD hidden.
                case GameMenuButtonType.Back:
                    Show(false);
                    break;
                case GameMenuButtonType.PlayerList:
                    ShowPlayersList();
                    break;
                case GameMenuButtonType.Options:
                    ShowOptions();
                    break;
                case GameMenuButtonType.Quit:
                    // Quit leaves the HUD hidden and only raises the event.
                    if (QuitMenuItemPressed != null)
                    {
                        QuitMenuItemPressed();
                    }
                    break;
                case GameMenuButtonType.Respawn:
                    // The HUD is shown before PlayerRespawn is raised, so respawn handlers run
                    // with the HUD visible.
                    Show(false);
                    if (PlayerRespawn != null)
                    {
                        PlayerRespawn();
                    }
                    break;
                default:
                    Show(false);
                    break;
            }
        }

        #endregion

        #region handlers

        protected virtual void ChatMessagesWindowControllerOnReady()
        {
            SetReady(ReadyFlags.Chat);
        }

        /// <summary>
        /// Expanding the chat takes input away from the world until it shrinks again.
        /// </summary>
        protected virtual void ChatMessagesWindowControllerOnResizing(bool state)
        {
            // Example: state false gives IsChatExpanded true, the chat dead area off, the icon
            // rotated 180 degrees and input off. State true reverses all four.
            IsChatExpanded = !state;
            UserInputService.SetChatDeadAreaEnabled(!state);
            TopButtonsController.SetToggleChatButtonIconZRotation(state ? 0f : 180f);
            OnUserInputStateChanged(state);
        }

        protected virtual void OptionsControllerOnClosed(OptionsItemType changedOptions, bool skinListWasShown)
        {
            // The handler detaches itself before reapplying the options.
            OptionsController.Closed -= OptionsControllerOnClosed;
            // Passing initialize false means the chat filter flag is touched only if chat options
            // changed.
            OptionsInitialize(changedOptions, false);
            Show(false);
            if (OptionsWindowClosed != null)
            {
                OptionsWindowClosed(changedOptions);
            }
        }

        protected virtual void StoreControllerOnClosed(StoreControllerActionType storeControllerActionType)
        {
            // Another view still stacked keeps the HUD hidden until it closes.
            if (ViewStack.Count > 0)
            {
                return;
            }
            // The handler is removed only on the close that restores the HUD, and it stays
            // attached while views are stacked.
            StoreController.Closed -= StoreControllerOnClosed;
            Show(false);
        }

        protected virtual void TopButtonsControllerOnDropDownStateChanged(bool state)
        {
            UpdateDeadArea(state);
        }

        protected virtual void TopNotificationControllerOnClicked(TopNotificationSource source, object metaData)
        {
            if (source == TopNotificationSource.Friendship)
            {
                // The metadata is unboxed only when it holds a long. Otherwise long.MinValue is
                // used, the same value the drop-down's Friendship item passes.
                long friendId = metaData is long ? (long) metaData : long.MinValue;
                ShowFriendship(friendId);
            }
        }

        protected virtual void ToolboxControllerOnWindowStateChanged(bool state)
        {
            if (state)
            {
                // An opening window closes any drop-down. The next two lines turn input off while
                // it is open, and back on when it closes.
                HideDropDowns();
            }
            else if (_isShown)
            {
                // Back are the main views a block's window closed, and the bars for what the
                // window changed (the armour put on).
                ShowMainViews();
            }
            OnUserInputStateChanged(!state);
            UpdateDeadArea(_dropDownShown);
        }

        private void PositionInfoControllerOnReady()
        {
            SetReady(ReadyFlags.PositionInfo);
        }

        private void TopButtonsControllerOnReady()
        {
            SetReady(ReadyFlags.TopButtons);
        }

        private void ToolboxControllerOnReady()
        {
            SetReady(ReadyFlags.Toolbox);
        }

        private void MediaShareControllerOnReady()
        {
            SetReady(ReadyFlags.MediaShare);
        }

        private void TopButtonsControllerOnButtonClick(TopButtonsButtonType buttonType)
        {
            // Buttons not listed are ignored.
            switch (buttonType)
            {
                case TopButtonsButtonType.Menu:
                    ShowGameMenu();
                    break;
                case TopButtonsButtonType.Chat:
                    ShowChatWindow();
                    break;
                case TopButtonsButtonType.ToggleChat:
                    SetChatMessageWindowState();
                    break;
                case TopButtonsButtonType.Store:
                case TopButtonsButtonType.StoreStand:
                    ShowStore();
                    break;
                case TopButtonsButtonType.PlayersList:
                    ShowPlayersList();
                    break;
                case TopButtonsButtonType.Help:
                    ShowControlsHelp();
                    break;
                case TopButtonsButtonType.Camera:
                    // The camera distance is stepped, then applied as an options change and
                    // reported as if the options window had closed with that option changed.
                    OptionsService.IncrementThirdPersonCameraDistance(true);
                    OptionsInitialize(OptionsItemType.EnableThirdPersonCamera, false);
                    if (OptionsWindowClosed != null)
                    {
                        OptionsWindowClosed(OptionsItemType.EnableThirdPersonCamera);
                    }
                    break;
            }
        }

        private void TopButtonsControllerOnDropDownItemClicked(ChatButtonType chatButtonType)
        {
            switch (chatButtonType)
            {
                case ChatButtonType.Show:
                case ChatButtonType.Hide:
                    // Show and Hide set the chat toggle to true and false.
                    _chatMessagesWindowController.Toggle = chatButtonType == ChatButtonType.Show;
                    break;
                case ChatButtonType.Clear:
                    ClearChatMessages();
                    break;
                case ChatButtonType.Filter:
                    Hide();
                    // The re-subscription keeps a single handler. The window opens after the HUD
                    // is hidden, and the handler brings the HUD back.
                    FilterChatWindowController.Closed -= FilterChatWindowControllerOnClosed;
                    FilterChatWindowController.Closed += FilterChatWindowControllerOnClosed;
                    FilterChatWindowController.ShowView(false);
                    break;
                case ChatButtonType.Friendship:
                    ShowFriendship(long.MinValue);
                    break;
            }
            // The top buttons are told about every item clicked, including items this switch does
            // not handle.
            TopButtonsController.UpdateChatDropDown(chatButtonType);
        }

        private void ToolboxControllerOnInventoryToolButtonClicked(IToolButton toolButton, bool hotbarClicked)
        {
            OnToolButtonClicked(toolButton, hotbarClicked);
        }

        private void ChatMessagesWindowControllerOnMessageClicked(EnemyInfo author)
        {
            // Clicks on messages without an author, and on the player's own messages, are ignored.
            if (author == null || author.Id == _account.PlayerId)
            {
                return;
            }
            Hide();
            // The handler removes itself on close, so each show adds exactly one subscription.
            UserInfoWindowController.Closed += UserInfoWindowControllerOnClosed;
            UserInfoWindowController.Show(author, UserInfoShowSource.Chat);
        }

        private void UserInfoWindowControllerOnClosed(WindowButtonType buttonType, long playerId, string playerName, UserInfoShowSource showSource)
        {
            UserInfoWindowController.Closed -= UserInfoWindowControllerOnClosed;
            if (buttonType == WindowButtonType.Positive)
            {
                // The positive button teleports to the chosen user. Any other button just brings
                // the HUD back.
                TeleportToUser(playerId, null, showSource.ToString());
            }
            else
            {
                Show(false);
            }
        }

        private void ChatInputWindowControllerOnClosed(WindowButtonType buttonType, string message, Color color)
        {
            // The HUD returns whatever the button. Only the positive button with a non-empty
            // message raises ChatMessageSent.
            Show(false);
            if (buttonType == WindowButtonType.Positive && !string.IsNullOrEmpty(message) && ChatMessageSent != null)
            {
                ChatMessageSent(message);
            }
        }

        private void ControlsHelpControllerOnClosed()
        {
            ControlsHelpController.Closed -= ControlsHelpControllerOnClosed;
            Show(false);
        }

        private void FilterChatWindowControllerOnClosed()
        {
            FilterChatWindowController.Closed -= FilterChatWindowControllerOnClosed;
            // The filter flag is on while at least one chat language is selected.
            TopButtonsController.SetChatFilteredFlag(OptionsService.Options.ChatFilterSelectedItems.Count > 0);
            Show(false);
        }

        private void FriendshipControllerOnClosed(FriendshipAction friendshipAction, UserInfo userInfo)
        {
            FriendshipController.Closed -= FriendshipControllerOnClosed;
            // The badge stays on only while unread messages remain. It is off when there is no
            // friendship service.
            TopButtonsController.SetFriendshipNotification(_friendshipService != null && _friendshipService.HasAnyUnreadMessages);
            // A teleport needs both the action and a user. Without a user the HUD simply returns.
            if (friendshipAction == FriendshipAction.Teleport && userInfo != null)
            {
                TeleportToUser(userInfo.Id, null, FriendshipAction.Teleport.ToString());
            }
            else
            {
                Show(false);
            }
        }

        private void GameMenuControllerOnClosed(GameMenuButtonType gameMenuButtonType)
        {
            ProcessGameMenuButtonPressed(gameMenuButtonType);
        }

        private void PlayersListWindowControllerOnClosed(WindowButtonType buttonType, EnemyInfo enemy)
        {
            PlayersListWindowController.Closed -= PlayersListWindowControllerOnClosed;
            // A teleport needs the positive button and a chosen player. Anything else shows the
            // HUD again.
            if (buttonType == WindowButtonType.Positive && enemy != null)
            {
                TeleportToUser(enemy.Id, null, UserInfoShowSource.PlayersListWindow.ToString());
            }
            else
            {
                Show(false);
            }
        }

        private void PlayersListWindowControllerOnRequestPlayersList()
        {
            if (RequestPlayersList != null)
            {
                RequestPlayersList();
            }
        }

        private void MediaShareControllerOnActionPerformed(MediaShareAction mediaShareAction)
        {
            if (MediaShareActionPerformed != null)
            {
                MediaShareActionPerformed(mediaShareAction);
            }
        }

        private void TopNotificationServiceOnWidgetChanged()
        {
            UpdateDeadArea(_dropDownShown);
        }

        private void AdsToolsControllerOnBackgroundStateChanged(bool state, OffsetDirection offsetDirection)
        {
            // Example: when the background turns on with a banner configuration, the offset is its
            // First value. When the background turns off or there is no configuration, the offset
            // is 0.
            SetOffset(state && AdsToolsController.BannerConfiguration != null ? AdsToolsController.BannerConfiguration.First : 0, offsetDirection);
        }

        private void AdsToolsControllerOnDeadAreaChanged()
        {
            UpdateDeadArea(_dropDownShown);
        }

        private void FriendshipServiceOnFriendListUpdated()
        {
            // This handler is attached only when the service exists, so the service is never null
            // here.
            TopButtonsController.SetFriendshipNotification(_friendshipService.HasAnyUnreadMessages);
        }

        private void FriendshipServiceOnChatted(long userId, string message, bool incoming)
        {
            // Only incoming friend messages turn the badge on. The badge is recomputed when the
            // friendship window closes and when the friend list updates.
            if (incoming)
            {
                TopButtonsController.SetFriendshipNotification(true);
            }
        }

        #endregion

        #region private methods

        private void ShowPlayersList()
        {
            // The Closed handler detaches itself, so each show adds one subscription.
            Hide();
            PlayersListWindowController.Closed += PlayersListWindowControllerOnClosed;
            PlayersListWindowController.Show();
        }

        private void ShowFriendship(long friendId)
        {
            // Without a friendship service, as in the tutorial, nothing happens and the HUD stays
            // shown.
            if (_friendshipService == null)
            {
                return;
            }
            Hide();
            FriendshipController.Closed += FriendshipControllerOnClosed;
            FriendshipController.Show(friendId, true);
        }

        private void SetReady(ReadyFlags flag)
        {
            // Example: if AllReadyFlags is PositionInfo|Chat|Toolbox (7), then after PositionInfo
            // and Toolbox the mask is 5, so this returns. When Chat arrives the mask is 7 and
            // Ready fires.
            _readyFlags |= flag;
            if (_isReady || (_readyFlags & AllReadyFlags) != AllReadyFlags)
            {
                return;
            }
            _isReady = true;
            // The dead areas are rebuilt at readiness, because the top buttons claim their areas
            // only after they have laid out.
            UpdateDeadArea(_dropDownShown);
            if (Ready != null)
            {
                Ready();
            }
        }

        private void OnToolButtonClicked(IToolButton toolButton, bool hotbarClicked)
        {
            if (ToolButtonClicked != null)
            {
                ToolButtonClicked(toolButton, hotbarClicked);
            }
        }

        private void OnStateChanged(bool state)
        {
            if (StateChanged != null)
            {
                StateChanged(state);
            }
        }

        protected void OnMainViewsStateChanged(bool state)
        {
            if (MainViewsStateChanged != null)
            {
                MainViewsStateChanged(state);
            }
        }

        private void OnUserInputStateChanged(bool state)
        {
            if (UserInputStateChanged != null)
            {
                UserInputStateChanged(state);
            }
        }

        /// <summary>
        /// Yaw in radians, 0 facing north (+Z) and growing clockwise.
        /// </summary>
        private static CardinalDirections YawToDirection(float yaw)
        {
            // Repeat wraps any angle into 0 to 360. Example: a yaw of -pi/2 gives -90 degrees,
            // which wraps to 270 and means West. A yaw of 2 radians is about 114.6 degrees, which
            // means East.
            float angle = Mathf.Repeat(yaw * Mathf.Rad2Deg, 360f);
            // Each direction covers 90 degrees centred on itself. Exactly 45 degrees counts as
            // East, and exactly 315 counts as North.
            if (angle >= 315f || angle < 45f)
            {
                return CardinalDirections.North;
            }
            if (angle < 135f)
            {
                return CardinalDirections.East;
            }
            return angle < 225f ? CardinalDirections.South : CardinalDirections.West;
        }

        private static bool IsBuildable(ChunkRentStatus status)
        {
            // A chunk is buildable unless it is in the spawn zone or rented by another player.
            return status != ChunkRentStatus.SpawnZone && status != ChunkRentStatus.RentedByOtherPlayer;
        }

        #endregion
    }
}
