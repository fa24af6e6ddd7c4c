/*
 * Drives the tutorial HUD on top of the survival HUD. It highlights controls by borrowing outline
 * views from a pool and anchoring them to toolbox buttons, workbench slots and touch controls.
 * Every live outline is kept in _outlineViewList so it can be returned to the pool one at a time
 * or all at once. Craft-related outlines follow toolbox events combined with flags set by the
 * tutorial's calls. The random button acts as a skip button: clicking it or pressing F3 opens a
 * skip dialog, and a positive answer raises SkipTutorialClicked. BlockHUD and UnblockHUD toggle a
 * blocking collider and user input.
 */
namespace Planet.Controller.Game.HUD
{
    using Planet.Controller.Entity;
    using Planet.Controller.Game.DebugPanel;
    using Planet.Controller.Game.GameMenu;
    using Planet.Controller.Game.HUD.ChatMessagesWindow;
    using Planet.Controller.Game.HUD.MicsStats;
    using Planet.Controller.Game.HUD.Notifications;
    using Planet.Controller.Game.HUD.PositionInfo;
    using Planet.Controller.Game.HUD.Stats.ArmorStats;
    using Planet.Controller.Game.HUD.Stats.HungerStats;
    using Planet.Controller.Game.HUD.Stats.LivesStats;
    using Planet.Controller.Game.HUD.Stats.OxygenStats;
    using Planet.Controller.Game.HUD.StatusEffects;
    using Planet.Controller.Game.HUD.SystemMessagesWindow;
    using Planet.Controller.Game.HUD.TopButtons;
    using Planet.Controller.Game.Toolbox;
    using Planet.Controller.Shared.RandomButton;
    using Planet.Enums;
    using Planet.Enums.View;
    using Planet.Model.Options;
    using Planet.Service.EntityPool;
    using Planet.Service.ModalWindowsService;
    using Planet.Service.Options;
    using Planet.Service.TopNotification;
    using Planet.Service.Tools;
    using Planet.Service.UserInput;
    using Planet.Tools.NGUIExtensions;
    using Planet.View;
    using Planet.View.Factory;
    using Planet.View.Game.HUD.Controls;
    using Planet.View.Shared.BlockingCollider;
    using Planet.View.Shared.Outline;
    using Planet.View.UIRootInheritor;
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using Uniject;
    using Uniject.Interface;

    internal class TutorialHUDController : SurvivalHUDController, ITutorialHUDController, ISurvivalHUDController, IHUDController, IReleasable
    {
        #region fields

        /// <summary>
        /// Set only by BlinkCraftButton and cleared only by DisposeAllOutline; while true, each
        /// opening of the toolbox window outlines the craft button.
        /// </summary>
        private bool _blinkCraftButtonState;
        private IBlockingCollider _blockingCollider;
        private IOutlineView _craftButtonCraftWindowOutline;
        private IOutlineView _craftOutline;
        /// <summary>
        /// While true, ShowWorkbenchWindow returns without showing anything.
        /// </summary>
        private bool _craftWindowShowIsBlocked;
        private IOutlineView _inventoryOutline;
        private IPoolableFactory<IOutlineView> _outlineViewFactory;
        /// <summary>
        /// True after ShowWorkbenchWindow or while the toolbox window is open; recipe clicks change
        /// the craft-window outline only while it is true.
        /// </summary>
        private bool _showingState;
        /// <summary>
        /// Starts true and is set false by the delayed action queued when the media share
        /// controller becomes ready; after that, ShowMainViews keeps that view closed.
        /// </summary>
        private bool _showMediaShareController = true;
        private ITutorialToolboxController _toolboxController;
        private IOutlineView _workbenchOutline;
        protected readonly IUIRootInheritor UiRoot;
        /// <summary>
        /// Control transforms recorded by the BlinkJoystick, BlinkJumpButtons and BlinkSneakButton
        /// methods. ShowHudBlinking recreates one outline per entry, and only DisposeAllOutline
        /// clears the list.
        /// </summary>
        private readonly List<ITransform> _outlineViewDict = new List<ITransform>();
        /// <summary>
        /// Every outline currently borrowed from _outlineViewFactory. The named outline fields
        /// point into this list, so the bulk clears null those fields as well; a later single
        /// removal then cannot put the same view back into the pool a second time.
        /// </summary>
        private readonly List<IOutlineView> _outlineViewList = new List<IOutlineView>();
        private readonly ITouchControlsView _controlsView;
        private readonly ISurvivalPositionInfoController _positionInfoController;
        protected readonly INotificationsController NotificationsController;
        protected IRandomButtonController RandomButtonController;

        #endregion

        #region constructors

        public TutorialHUDController(
            IViewControllerFactory viewControllerFactory,
            ISurvivalPositionInfoController positionInfoController,
            IUserInputService userInputService,
            ITutorialTopButtonsController topButtonsController,
            IToolboxController toolboxController,
            IChatMessagesWindowController chatMessagesWindowController,
            ISystemMessagesWindowController systemMessagesWindowController,
            IControlsView controlsView,
            IAccount account,
            IUIRootInheritor uiRoot,
            IMiscStatsController miscStatsController,
            IWindowsService windowsService,
            IDebugPanelController debugPanelController,
            IAbsorptionStatsController absorptionStatsController,
            ILivesStatsController livesStatsController,
            IArmorStatsController armorStatsController,
            IOxygenStatsController oxygenStatsController,
            IPlayerController playerController,
            ITutorialGameMenuController gameMenuController,
            IDelayedStartLauncher delayedStartLauncher,
            IPoolableFactory<IOutlineView> outlineViewFactory,
            IBlockingCollider blockingCollider,
            IViewStack viewStack,
            INotificationsController notificationsController,
            IHungerStatsController hungerStatsController,
            IStatusEffectsController statusEffectsController,
            IRandomButtonController randomButtonController,
            IEntityPoolService entityPoolService,
            ITopNotificationService topNotificationService,
            IToolsService toolsService,
            IOptionsService optionService)
            : base(viewControllerFactory, positionInfoController, userInputService, topButtonsController, toolboxController, chatMessagesWindowController, systemMessagesWindowController, controlsView, account, miscStatsController, windowsService, debugPanelController, absorptionStatsController, livesStatsController, armorStatsController, oxygenStatsController, playerController, viewStack, delayedStartLauncher, gameMenuController, hungerStatsController, statusEffectsController, uiRoot, entityPoolService, null, topNotificationService, toolsService, optionService)
        {
            // These casts require the injected toolbox controller and controls view to implement
            // the tutorial and touch interfaces; otherwise construction throws
            // InvalidCastException.
            _toolboxController = (ITutorialToolboxController)toolboxController;
            _toolboxController.ToolboxShowing += ToolboxControllerOnToolboxShowing;
            _toolboxController.RecipeListItemClicked += ToolboxControllerOnRecipeListItemClicked;
            _controlsView = (ITouchControlsView)controlsView;
            _positionInfoController = positionInfoController;

            // The handler unsubscribes itself, so it runs at most once per subscription.
            MediaShareController.Ready += MediaShareControllerOnReady;

            UiRoot = uiRoot;

            _outlineViewFactory = outlineViewFactory;
            _blockingCollider = blockingCollider;

            RandomButtonController = randomButtonController;
            // A click starts the skip-tutorial dialog flow in RandomButtonControllerOnClicked.
            RandomButtonController.Clicked += RandomButtonControllerOnClicked;

            NotificationsController = notificationsController;
            // The anchor uses the joystick transform and the top menu background, so _controlsView
            // must be assigned before this line runs.
            var anchor = new AnchorAdvanced(UiRoot.Transform, UiRoot.Transform, _controlsView.Joystick.Transform.Transform, TopButtonsController.MenuButtonsBackground, NGUIExtensions.AnchorRelative.LeftRightTopBottom);
            NotificationsController.Initialize(anchor);
        }

        #endregion

        #region events

        /// <summary>
        /// Raised only when the skip dialog closes with the Positive button.
        /// </summary>
        public event Action SkipTutorialClicked;

        #endregion

        #region properties

        /// <summary>
        /// Turns off every ad type during the tutorial.
        /// </summary>
        protected override AdsType EnabledAdsTypes { get { return AdsType.None; } }
        protected override AnchorAdvanced FPSAnchor { get { return new AnchorAdvanced(TopButtonsController.MenuButtonsBackground, new[] { -44, 0, -30, 0 }, NGUIExtensions.AnchorRelative.LeftRightBottom); } }

        /// <summary>
        /// Set true by ShowHudBlinking and false by HideHudBlinking. It stops a second
        /// ShowHudBlinking call from duplicating the recreated control outlines.
        /// </summary>
        public bool IsToolboxShowing { get; private set; }

        #endregion

        #region interface methods

        /// <summary>
        /// All outlines go back to the pool before the factory itself is added to the releasable
        /// list. The fields are nulled afterwards, so any tutorial call made after Release throws
        /// NullReferenceException.
        /// </summary>
        public override IList<IReleasable> Release()
        {
            SkipTutorialClicked = null;
            StopBlinkingInventory();
            StopBlinking();
            DisposeAllOutline();
            IList<IReleasable> releasable = base.Release();
            releasable.Add(_blockingCollider);
            releasable.Add(_outlineViewFactory);
            releasable.Add(RandomButtonController);
            RandomButtonController = null;
            _blockingCollider = null;
            _toolboxController = null;
            _outlineViewFactory = null;
            return releasable;
        }

        /// <summary>
        /// Once the window is showing, CraftOutline removes the craft-button outline that pointed
        /// the player to it.
        /// </summary>
        public override void ShowWorkbenchWindow()
        {
            if (_craftWindowShowIsBlocked)
                return;
            _showingState = true;
            base.ShowWorkbenchWindow();
            CraftOutline();
        }

        /// <summary>
        /// Empty override, so the tutorial never updates the store window.
        /// </summary>
        public override void UpdateStoreWindow()
        {
        }

        #endregion

        #region ITutorialHUDController members

        /// <summary>
        /// Only sets the flag; the outline appears the next time
        /// ToolboxControllerOnWindowStateChanged reports the window open.
        /// </summary>
        public void BlinkCraftButton()
        {
            _blinkCraftButtonState = true;
        }

        /// <summary>
        /// Repeated calls keep the single existing outline. The inventory button is not recorded in
        /// _outlineViewDict, so ShowHudBlinking does not recreate it.
        /// </summary>
        public void BlinkInventory()
        {
            if (_inventoryOutline == null)
            {
                _inventoryOutline = _outlineViewFactory.Create();
                _inventoryOutline.SetAnchor(_toolboxController.InventoryButton);
                _outlineViewList.Add(_inventoryOutline);
            }
        }

        /// <summary>
        /// Any previous workbench outline is always removed first, so at most one slot is outlined.
        /// For example, (2, false) outlines slot 2, and a later (2, true) only removes that
        /// outline.
        /// </summary>
        public void BlinkWorkbenchSlot(int index, bool selected)
        {
            var workbenchSlotTransform = _toolboxController.GetWorkbenchSlotTransform(index);
            if (_workbenchOutline != null)
            {
                _outlineViewFactory.Put(_workbenchOutline);
                _outlineViewList.Remove(_workbenchOutline);
                _workbenchOutline = null;
            }
            if (selected)
                return;
            _workbenchOutline = _outlineViewFactory.Create();
            _workbenchOutline.SetAnchor(workbenchSlotTransform);
            _outlineViewList.Add(_workbenchOutline);
        }

        public void BlockCraftWindowShow(bool value)
        {
            _craftWindowShowIsBlocked = value;
        }

        /// <summary>
        /// The cast requires the user input service to implement ITutorialUserInputService.
        /// </summary>
        public void BlockHUD()
        {
            _blockingCollider.Show();
            ((ITutorialUserInputService)UserInputService).Stop();
        }

        public void BlockInventoryShow(bool value)
        {
            _toolboxController.BlockInventoryShow(value);
        }

        /// <summary>
        /// Clears the control list too, so a later ShowHudBlinking shows nothing until new Blink
        /// calls. Every named outline field is nulled as well.
        /// </summary>
        public void DisposeAllOutline()
        {
            _blinkCraftButtonState = false;
            for (var i = 0; i < _outlineViewList.Count; i++)
                _outlineViewFactory.Put(_outlineViewList[i]);
            _outlineViewList.Clear();
            _outlineViewDict.Clear();
            _inventoryOutline = null;
            _craftButtonCraftWindowOutline = null;
            _workbenchOutline = null;
            _craftOutline = null;
        }

        /// <summary>
        /// Unlike DisposeAllOutline, keeps _outlineViewDict so the same controls can be highlighted
        /// again; the named outline fields are nulled.
        /// </summary>
        public void HideHudBlinking()
        {
            IsToolboxShowing = false;
            for (var i = 0; i < _outlineViewList.Count; i++)
                _outlineViewFactory.Put(_outlineViewList[i]);
            _outlineViewList.Clear();
            _inventoryOutline = null;
            _craftButtonCraftWindowOutline = null;
            _workbenchOutline = null;
            _craftOutline = null;
        }

        public void Reset()
        {
            // Shows an empty top label, which clears any goal description left there.
            NotificationsController.ShowTopLabelMessage(string.Empty, true, true);
        }

        public void SetCurrentRecipeId(int itemid)
        {
            _toolboxController.SetCurrentRecipeId(itemid);
        }

        public void ShowGoalComplete()
        {
            // Clears every outline, including the remembered control transforms, before the
            // goal-complete notice appears.
            DisposeAllOutline();
            NotificationsController.ShowGoalComplete();
        }

        public void ShowGoalDescription(string description)
        {
            NotificationsController.ShowTopLabelMessage(description, false, true);
        }

        public void ShowHudBlinking()
        {
            if (IsToolboxShowing)
                return;

            // Example: after BlinkJoystick and BlinkJumpButtons the list holds three transforms.
            // HideHudBlinking frees their outlines, and this loop creates three new ones.
            for (var i = 0; i < _outlineViewDict.Count; i++)
            {
                var outlineView = _outlineViewFactory.Create();
                outlineView.SetAnchor(_outlineViewDict[i]);
                _outlineViewList.Add(outlineView);
            }

            IsToolboxShowing = true;
        }

        public void StopBlinking()
        {
            _toolboxController.StopBlinking();
        }

        public void StopBlinkingInventory()
        {
            // Removes only the inventory outline, and does nothing when none exists.
            if (_inventoryOutline != null)
            {
                _outlineViewFactory.Put(_inventoryOutline);
                _outlineViewList.Remove(_inventoryOutline);
                _inventoryOutline = null;
            }
        }

        public void UnblockHUD()
        {
            _blockingCollider.Close();
            // If the game menu is open, showing the main views waits until it closes; the handler
            // unsubscribes itself, so it runs once.
            if (GameMenuController.IsShown)
                GameMenuController.Closed += GameMenuControllerTutorialOnClosed;
            else
                OnMainViewsStateChanged(true);
        }

        #endregion

        #region methods

        private void GameMenuControllerTutorialOnClosed(GameMenuButtonType gameMenuButtonType)
        {
            GameMenuController.Closed -= GameMenuControllerTutorialOnClosed;
            OnMainViewsStateChanged(true);
        }

        private void ControlsViewOnSneakButtonClick()
        {
            // Entering sneak mode clears all outlines; leaving it outlines the sneak button again.
            if (_controlsView.IsSneakMode)
                DisposeAllOutline();
            else
                BlinkSneakButton();
        }

        private void DialogWindowControllerOnClosed(WindowButtonType windowButtonType)
        {
            // One-shot subscription. Positive skips the tutorial, and any other button restores
            // the main views that RandomButtonControllerOnClicked closed.
            WindowsService.DialogWindowController.Closed -= DialogWindowControllerOnClosed;
            switch (windowButtonType)
            {
                case WindowButtonType.Positive:
                    OnSkipTutorialClicked();
                    break;
                default:
                    ShowMainViews();
                    break;
            }
        }

        private void MediaShareControllerOnReady()
        {
            if (MediaShareController != null)
                MediaShareController.Ready -= MediaShareControllerOnReady;
            // The queued action checks for null because fields such as _toolboxController may have
            // been cleared by Release before it runs.
            DelayedStartLauncher.PerformAction(() =>
            {
                if (MediaShareController != null)
                    MediaShareController.Close(false);
                if (_toolboxController != null)
                {
                    _toolboxController.EnableArmorButton(false);
                    _toolboxController.EnableStatusEffectsButton(false);
                }
                _showMediaShareController = false;
            }, 1, true, false);
            if (UserInputService != null)
                UserInputService.SetChatDeadAreaEnabled(false);
        }

        private void RandomButtonControllerOnClicked()
        {
            // Main views, the notifications and the skip button, are closed before the dialog
            // opens; the Closed handler is attached right after showing it.
            CloseMainViews();

            WindowsService.DialogWindowController.ShowSkipTutorialDialog();
            WindowsService.DialogWindowController.Closed += DialogWindowControllerOnClosed;
        }

        private void ToolboxControllerOnRecipeListItemClicked(bool checkCorrectRecipe)
        {
            // Ignored unless the workbench or toolbox window is showing. True adds one outline on
            // the craft button inside the window, and false removes it.
            if (!_showingState)
                return;
            if (checkCorrectRecipe)
            {
                if (_craftButtonCraftWindowOutline == null)
                {
                    _craftButtonCraftWindowOutline = _outlineViewFactory.Create();
                    _craftButtonCraftWindowOutline.SetAnchor(_toolboxController.CraftButtonInCraftWindow);
                    _outlineViewList.Add(_craftButtonCraftWindowOutline);
                }
            }
            else if (_craftButtonCraftWindowOutline != null)
            {
                _outlineViewFactory.Put(_craftButtonCraftWindowOutline);
                _outlineViewList.Remove(_craftButtonCraftWindowOutline);
                _craftButtonCraftWindowOutline = null;
            }
        }

        private void ToolboxControllerOnToolboxShowing(SurvivalInventoryWindowButtonType survivalInventoryWindowButtonType)
        {
            // Opening the Craft tab removes the craft-button outline rather than creating one.
            if (survivalInventoryWindowButtonType.Equals(SurvivalInventoryWindowButtonType.Craft))
                CraftOutline();
        }

        /// <summary>
        /// Also hides the tutorial-only notifications and the skip button.
        /// </summary>
        protected override void CloseMainViews()
        {
            base.CloseMainViews();
            NotificationsController.Close(false);
            RandomButtonController.Close(false);
        }

        protected override bool DontRemoveOffsetCondition(int offset)
        {
            return false;
        }

        protected override void SetComponentsColor(Color color)
        {
        }

        protected override void ShowBanner()
        {
        }

        /// <summary>
        /// Base views are shown first, and then some are hidden again. The FPS and hunger views are
        /// always closed, and media share is closed once it has been marked done.
        /// </summary>
        protected override void ShowMainViews()
        {
            base.ShowMainViews();
            if (MediaShareController != null && !_showMediaShareController)
                MediaShareController.Close(false);
            FPSController.Close(false);
            HungerStatsController.Close(false);
            RandomButtonController.ShowView();
            NotificationsController.ShowView();
        }

        protected override void ToolboxControllerOnWindowStateChanged(bool state)
        {
            base.ToolboxControllerOnWindowStateChanged(state);
            _showingState = state;
            // Opening with the flag set creates the craft outline once. Any other case stops the
            // craft group blinking and removes both craft outlines. The flag survives closing, so
            // reopening outlines the button again.
            if (state && _blinkCraftButtonState)
            {
                if (_craftOutline == null)
                {
                    _craftOutline = _outlineViewFactory.Create();
                    _craftOutline.SetAnchor(_toolboxController.CraftButton);
                    _outlineViewList.Add(_craftOutline);
                }
            }
            else
            {
                if (_craftButtonCraftWindowOutline != null)
                {
                    _outlineViewFactory.Put(_craftButtonCraftWindowOutline);
                    _outlineViewList.Remove(_craftButtonCraftWindowOutline);
                    _craftButtonCraftWindowOutline = null;
                }
                _toolboxController.StopBlinkCraftGroup();
                if (_craftOutline != null)
                {
                    _outlineViewFactory.Put(_craftOutline);
                    _outlineViewList.Remove(_craftOutline);
                    _craftOutline = null;
                }
            }
        }

        /// <summary>
        /// Pressing F3 behaves exactly like clicking the skip button.
        /// </summary>
        public void ProcessF3ButtonPressed()
        {
            RandomButtonControllerOnClicked();
        }

        protected override void UpdateHudColorByChunkRentStatus(ChunkRentStatus rentStatus)
        {
        }

        /// <summary>
        /// Despite its name, this only removes the craft-button outline, if there is one.
        /// </summary>
        private void CraftOutline()
        {
            if (_craftOutline == null)
                return;
            _outlineViewFactory.Put(_craftOutline);
            _outlineViewList.Remove(_craftOutline);
            _craftOutline = null;
        }

        private void OnSkipTutorialClicked()
        {
            var handler = SkipTutorialClicked;
            if (handler != null)
                handler();
        }

        #endregion

        #region blinking controls

        /// <summary>
        /// Each call adds a new outline and a new transform entry, so calling it twice gives
        /// duplicates in both lists.
        /// </summary>
        public void BlinkJoystick()
        {
            var joystick = _outlineViewFactory.Create();
            joystick.SetAnchor(_controlsView.Joystick.Transform);
            _outlineViewList.Add(joystick);
            _outlineViewDict.Add(_controlsView.Joystick.Transform);
        }

        /// <summary>
        /// Outlines both jump buttons, the one by the joystick and the right one, and records both
        /// transforms.
        /// </summary>
        public void BlinkJumpButtons()
        {
            var jumpButton = _outlineViewFactory.Create();
            jumpButton.SetAnchor(_controlsView.JoystickJumpButton);
            _outlineViewList.Add(jumpButton);
            _outlineViewDict.Add(_controlsView.JoystickJumpButton);

            jumpButton = _outlineViewFactory.Create();
            jumpButton.SetAnchor(_controlsView.RightJumpButton);
            _outlineViewList.Add(jumpButton);
            _outlineViewDict.Add(_controlsView.RightJumpButton);
        }

        public void BlinkSneakButton()
        {
            // Removing the handler before adding it keeps exactly one subscription however often
            // this is called.
            _controlsView.SneakButtonClick -= ControlsViewOnSneakButtonClick;
            _controlsView.SneakButtonClick += ControlsViewOnSneakButtonClick;
            var sneakButton = _outlineViewFactory.Create();
            sneakButton.SetAnchor(_controlsView.SneakButtonTransform);
            _outlineViewList.Add(sneakButton);
            _outlineViewDict.Add(_controlsView.SneakButtonTransform);
        }

        #endregion

        public virtual void InitializeSkipButton()
        {
            // The skip label is anchored between the position-info widget and the top menu
            // background.
            RandomButtonController.SetParameters(LangResources.Tutorial.Skip, 4,
                new AnchorAdvanced(UiRoot.Transform, _positionInfoController.Widget.cachedTransform, TopButtonsController.MenuButtonsBackground, TopButtonsController.MenuButtonsBackground, new[] { 0, 0, 0, 0 }, NGUIExtensions.AnchorRelative.LeftBottomTop));
        }
    }
}
