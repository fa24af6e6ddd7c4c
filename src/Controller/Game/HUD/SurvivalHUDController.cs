/*
 * Survival HUD built on top of the shared HUD controller. It owns the bar controllers for lives,
 * absorption, armor, oxygen and hunger, plus status effects and misc stats. It shows or hides them
 * as a group with the main views and the chat resize, and it re-raises toolbox events as its own.
 * Initialize must follow construction: it stores the inventory, listens for slot changes and sizes
 * the bars from the hotbar width. Status effect lists go to both the effect row and the toolbox,
 * and the effect row's AnchorItem decides where misc stats hang. UpdateVerticalOffset keeps the
 * system messages window parented to the highest visible bar.
 */
using System;
using System.Collections.Generic;
using Planet.Ads;
using Planet.Controller.Game.GameMenu;
using Planet.Controller.Game.HUD.ChatMessagesWindow;
using Planet.Controller.Game.HUD.MicsStats;
using Planet.Controller.Game.HUD.PositionInfo;
using Planet.Controller.Game.HUD.StatusEffects;
using Planet.Controller.Game.HUD.Stats;
using Planet.Controller.Game.HUD.Stats.ArmorStats;
using Planet.Controller.Game.HUD.Stats.HungerStats;
using Planet.Controller.Game.HUD.Stats.LivesStats;
using Planet.Controller.Game.HUD.Stats.OxygenStats;
using Planet.Controller.Game.HUD.SystemMessagesWindow;
using Planet.Controller.Game.HUD.TopButtons;
using Planet.Controller.Game.Survival;
using Planet.Controller.Game.Toolbox;
using Planet.Enums;
using Planet.Enums.View;
using Planet.Model.Entity.TileEntity;
using Planet.Model.Inventory;
using Planet.Model.Map.Item;
using Planet.Model.Options;
using Planet.Model.StatusEffects;
using Planet.Tools.NGUIExtensions;
using Planet.View;
using Planet.View.Game.HUD.Controls;
using Planet.View.Shared.ToolButton;
using Planet.View.UIRootInheritor;
using Planet.Controller.Entity;
using Planet.Service.EntityPool;
using Planet.Service.Friendship;
using Planet.Service.ModalWindowsService;
using Planet.Service.Options;
using Planet.Service.Tools;
using Planet.Service.TopNotification;
using Planet.Service.UserInput;
using Uniject.Interface;
using UnityEngine;
using Planet.Scripts.Enums.View;
using Planet.Controller.Game.DebugPanel;

namespace Planet.Controller.Game.HUD
{
    public class SurvivalHUDController : HUDController, ISurvivalHUDController
    {
        #region fields

        private IArmorStatsController _armorStatsController;
        protected IHungerStatsController HungerStatsController;
        private IStatusEffectsController _statusEffectsController;
        private IMiscStatsController _miscStatsController;
        private ILivesStatsController _livesStatsController;
        private IAbsorptionStatsController _absorptionStatsController;
        private IOxygenStatsController _oxygenStatsController;
        private readonly ISurvivalToolboxController _toolboxController;
        private IInventoryPlayer _inventory;
        private IBackgroundBlockController _backgroundBlockController;
        /// <summary>
        /// Set only by SetBattleMode. While true, TeleportToUser refuses to teleport.
        /// </summary>
        private bool _isInBattle;

        #endregion

        #region events

        public event Action<IToolButton> ArmorChanged;
        public event Action ToolboxWindowClosed;
        public event Action<ItemStack, int> DropItem;
        public event Action<ITileEntity, ItemStack, int, bool, int> TileEntitySlotClicked;

        #endregion

        #region .ctor

        public SurvivalHUDController(IViewControllerFactory viewControllerFactory, ISurvivalPositionInfoController positionInfoController, IUserInputService userInputService, ISurvivalTopButtonsController topButtonsController, IToolboxController toolboxController, IChatMessagesWindowController chatMessagesWindowController, ISystemMessagesWindowController systemMessagesWindowController, IControlsView controlsView, IAccount account, IMiscStatsController miscStatsController, IWindowsService windowsService, IDebugPanelController debugPanelController, IAbsorptionStatsController absorptionStatsController, ILivesStatsController livesStatsController, IArmorStatsController armorStatsController, IOxygenStatsController oxygenStatsController, IPlayerController playerController, IViewStack viewStack, IDelayedStartLauncher delayedStartLauncher, ISurvivalGameMenuController gameMenuController, IHungerStatsController hungerStatsController, IStatusEffectsController statusEffectsController, IUIRootInheritor uiRootInheritor, IEntityPoolService entityPoolService, IFriendshipService friendshipService, ITopNotificationService topNotificationService, IToolsService toolsService, IOptionsService optionService) : base(viewControllerFactory, positionInfoController, userInputService, topButtonsController, toolboxController, chatMessagesWindowController, systemMessagesWindowController, controlsView, account, windowsService, debugPanelController, playerController, gameMenuController, viewStack, delayedStartLauncher, topNotificationService, uiRootInheritor, entityPoolService, friendshipService, toolsService, optionService)
        {
            // The explicit cast throws InvalidCastException if the injected toolbox is not a
            // survival toolbox.
            _toolboxController = (ISurvivalToolboxController)toolboxController;
            _miscStatsController = miscStatsController;
            _livesStatsController = livesStatsController;
            _absorptionStatsController = absorptionStatsController;
            _armorStatsController = armorStatsController;
            _oxygenStatsController = oxygenStatsController;
            HungerStatsController = hungerStatsController;
            _statusEffectsController = statusEffectsController;

            // Message scale follows the toolbox scale from the base class.
            SystemMessagesWindowController.SetScale(ScaleToolbox);

            _toolboxController.InventoryToolButtonLongPressed += ToolboxControllerOnInventoryToolButtonLongPressed;
            _toolboxController.TileEntitySlotClicked += ToolboxControllerOnTileEntitySlotClicked;
            _toolboxController.ArmorChanged += ToolboxControllerOnArmorChanged;
            _toolboxController.ToolboxWindowClosed += ToolboxControllerOnToolboxWindowClosed;

        }

        #endregion

        #region public functions

        public override void Initialize(IInventoryPlayer inventory)
        {
            // Stored so that Release can unsubscribe. If Initialize never ran, the field stays
            // null and Release skips the unsubscribe.
            _inventory = inventory;
            base.Initialize(_inventory);
            _inventory.InventorySlotChanged += InventoryOnInventorySlotChanged;

            // Bar width is 47% of the hotbar width, floored, divided by ScaleToolbox and
            // multiplied by the hotbar local scale. For example, hotbar 400, scale 2 and local
            // scale 1 give floor(188) = 188, then 94. Each bar then gets 94 after the int cast
            // truncates.
            float mathWidth = MathU.FloorToInt(_toolboxController.HotbarWidth * 0.47f) / ScaleToolbox *_toolboxController.HotbarLocalScale;
            _livesStatsController.SetScale((int)mathWidth);
            _armorStatsController.SetScale((int)mathWidth);
            _oxygenStatsController.SetScale((int)mathWidth);
            HungerStatsController.SetScale((int)mathWidth);
            _absorptionStatsController.SetScale((int)mathWidth);
            // Runs after scaling so the messages window attaches to the correctly sized bar.
            // ShowOxygenStats recomputes the offset again once oxygen visibility is known.
            UpdateVerticalOffset();
            ShowOxygenStats(PlayerController.IsHeadInWater);
        }

        public IBackgroundBlockController BackgroundBlockController
        {
            get
            {
                // Created lazily on first read. Release adds it to the release list only if it was
                // created.
                return _backgroundBlockController ?? (_backgroundBlockController = ViewControllerFactory.CreateBackgroundBlockController());
            }
        }

        protected override void SetOffset(int offset, OffsetDirection offsetDirection)
        {
            // Re-parents the status effect row before the base class applies the offset.
            SetStatusEffectsAnchor();
            base.SetOffset(offset, offsetDirection);
        }

        protected override void ChatMessagesWindowControllerOnResizing(bool state)
        {
            base.ChatMessagesWindowControllerOnResizing(state);
                // true shows every bar, with oxygen shown only while the head is in water. false
                // closes them all. Misc stats are left unchanged either way.
                if (state)
                {
                    _statusEffectsController.ShowView();
                    _livesStatsController.ShowView();
                    _absorptionStatsController.ShowView();
                    _armorStatsController.ShowView();
                    ShowOxygenStats(PlayerController.IsHeadInWater);
                    HungerStatsController.ShowView();
                }
                else
                {
                    _statusEffectsController.Close(false);
                    _livesStatsController.Close(false);
                    _absorptionStatsController.Close(false);
                    _armorStatsController.Close(false);
                    _oxygenStatsController.Close(false);
                    HungerStatsController.Close(false);
                }
        }

        protected override void TeleportToUser(long userId, Action<StoreControllerActionType> storeCloseAction, string showSource)
        {
            // Checks run in order: the friend must be online, then the player must not be in
            // battle. Only then is the confirmation dialog shown.
            if (!IsFriendOnline(userId))
            {
                TopNotificationService.ShowNotification(Planet.Enums.LangResources.Friendship.TeleportOnlyOnlineUsers, TopNotificationSource.Friendship);
                Show(false);
            }
            else if (_isInBattle)
            {
                TopNotificationService.ShowNotification(Planet.Enums.LangResources.Friendship.TeleportInBattle, TopNotificationSource.Friendship);
                Show(false);
            }
            else
            {
                WindowsService.DialogWindowController.ShowTeleportToFriendDialog();
                // The handler is declared null first so the lambda can refer to itself and
                // unsubscribe on the first close. It therefore reacts to exactly one close of this
                // dialog.
                Action<WindowButtonType> action = null;
                action = type =>
                {
                    WindowsService.DialogWindowController.Closed -= action;
                    // Any button type other than Positive or Negative closes the dialog with no
                    // further action.
                    switch (type)
                    {
                        case WindowButtonType.Positive:
                            base.TeleportToUser(userId, storeCloseAction, showSource);
                            break;
                        case WindowButtonType.Negative:
                            Show(false);
                            break;
                    }
                };
                WindowsService.DialogWindowController.Closed += action;
            }
        }

        public void SetArmor(int armor)
        {
            // An unchanged value skips both the bar update and the offset recalculation.
            if (_armorStatsController.CurrentValue == armor)
            {
                return;
            }
            _armorStatsController.SetValue(armor);
            UpdateVerticalOffset();
        }

        public void SetBattleMode(bool inBattle, long tillClick)
        {
            _isInBattle = inBattle;
            if (inBattle)
            {
                // tillClick is passed to the misc stat entry for battle mode. Leaving battle
                // removes that entry.
                _miscStatsController.Add(MiscStatsType.BattleMode, tillClick);
            }
            else
            {
                _miscStatsController.Remove(MiscStatsType.BattleMode);
            }
        }

        public void UpdateStatusEffect(List<StatusEffect> list)
        {
            // The same list feeds both the HUD row and the toolbox. AnchorItem is only valid after
            // the row has been rebuilt.
            _statusEffectsController.UpdateStatusEffects(list);
            _toolboxController.UpdateStatusEffects(list);
            var item = _statusEffectsController.AnchorItem;
            if (item == null)
            {
                // No effects: misc stats hang from the top-right of the empty status effect
                // widget.
                SetMiscStatAnchor(new[] { -41, 0, -41, 0 }, NGUIExtensions.AnchorRelative.TopRight);
                return;
            }
                
            if (_statusEffectsController.AnchorItem.Model.Positive)
            {
                // A positive anchor item means there are no negative effects, so misc stats sit at
                // the bottom-right beside the positive row.
                SetMiscStatAnchor(new[]{ -41, 0, 0, 41 }, NGUIExtensions.AnchorRelative.BottomRight);
            }
            else
            {
                // The anchor item is the leftmost negative effect. For example, x = -64 gives a
                // right offset of 64 + 41 = 105 and anchor values -146 and -105. That spans 41
                // units just left of that item.
                var rightOffset = MathU.Abs((int)_statusEffectsController.AnchorItem.Obj.Transform.LocalPosition.x) + 41;
                SetMiscStatAnchor(new[] { - (rightOffset + 41), -rightOffset, 0, 41 }, NGUIExtensions.AnchorRelative.BottomRight);
            }
        }


        private void UpdateVerticalOffset()
        {
            UIWidget hotbarWidget;

            // Priority order is armor, then shown non-zero oxygen, then absorption, then lives.
            // Messages follow the first bar that applies.
            if (_armorStatsController.CurrentValue != 0)
            {
                hotbarWidget = _armorStatsController.Widget;
            }
            else if (_oxygenStatsController.View.IsShown && _oxygenStatsController.CurrentValue != 0)
            {
                hotbarWidget = _oxygenStatsController.Widget;
            }
            else if (_absorptionStatsController.CurrentValue != 0)
            {
                hotbarWidget = _absorptionStatsController.Widget;
            }
            else
            {
                hotbarWidget = _livesStatsController.Widget;
            }


            SystemMessagesWindowController.SetVerticalParent(hotbarWidget.cachedTransform);
        }

        public void SetHunger(int hunger, bool isPoisoned = false)
        {           
            HungerStatsController.SetValue(hunger, false, isPoisoned);
        }

        public void PlayHungerStatsAnimation()
        {
            HungerStatsController.PlayAnimation();
        }

        public void PlayLivesStatsAnimation()
        {
            _livesStatsController.PlayAnimation();
        }

        public void EnablePlayerRendererInArmorWindow(bool activate)
        {
            _toolboxController.EnablePlayerRendererInArmorWindow(activate);
        }

        public void SetHealth(int health, bool isPoisoned = false)
        {
            // A normal update passes true as the second flag, then after a 150 delay repeats with
            // both flags false. A poisoned update is applied once with the poison flag and no
            // follow-up.
            _livesStatsController.SetValue(health, !isPoisoned, isPoisoned);

            if (!isPoisoned)
            {
                DelayedStartLauncher.PerformAction(() => _livesStatsController.SetValue(health, false, false), 150, true);
            }
        }

        public void SetAbsorption(int absorption)
        {
            if (_absorptionStatsController.CurrentValue == absorption)
            {
                return;
            }
            // The armor bar is shifted while absorption is non-zero. The offset recompute runs
            // last so it sees both new values.
            _armorStatsController.SetVerticalOffset(absorption != 0);
            _absorptionStatsController.SetValue(absorption);
            UpdateVerticalOffset();
        }

        public void SetOxygen(int oxygen)
        {
            // Unlike armor and absorption, oxygen is always reapplied, even when the value is
            // unchanged.
            _oxygenStatsController.SetValue(oxygen);
            UpdateVerticalOffset();
        }

        public virtual void ShowTileEntityWindow(ITileEntity tileEntity)
        {
            // Hides the HUD bars and main views before the toolbox opens the tile entity window.
            CloseMainViews();
            _toolboxController.ShowTileEntityWindow(tileEntity);
        }

        public virtual void ShowWorkbenchWindow()
        {
            CloseMainViews();
            _toolboxController.ShowWorkbenchWindow();
        }

        public void UpdateCraftWindow(bool enableCraftButton = false)
        {
            _toolboxController.UpdateCraftWindow(enableCraftButton);
        }

        public void UpdateWeaponInArmorWindow()
        {
            _toolboxController.UpdateWeaponInArmorWindow();
        }

        public virtual void UpdateStoreWindow()
        {
            // Updates the store only when StoreControllerField is already set.
            if (StoreControllerField != null)
            {
                StoreController.Update();
            }
        }

        public void UpdateTileEntityView(ITileEntity tileEntity)
        {
            _toolboxController.UpdateTileEntityView(tileEntity);
        }

        public void ClearSystemMessages()
        {
            SystemMessagesWindowController.Clear();
        }

        public override IList<IReleasable> Release()
        {
            // Null when Initialize never ran.
            if (_inventory != null)
            {
                _inventory.InventorySlotChanged -= InventoryOnInventorySlotChanged;
            }
            IList<IReleasable> releasableObjects = base.Release();
            releasableObjects.Add(_armorStatsController);
            releasableObjects.Add(HungerStatsController);
            releasableObjects.Add(_livesStatsController);
            releasableObjects.Add(_absorptionStatsController);
            releasableObjects.Add(_oxygenStatsController);
            releasableObjects.Add(_statusEffectsController);
            releasableObjects.Add(_miscStatsController);

            // Only present if BackgroundBlockController was read at least once.
            if (_backgroundBlockController != null)
            {
                releasableObjects.Add(_backgroundBlockController);
            }
            // After these fields are nulled, the methods above that use them would throw, so the
            // controller must not be used after Release.
            _armorStatsController = null;
            HungerStatsController = null;
            _livesStatsController = null;
            _absorptionStatsController = null;
            _oxygenStatsController = null;
            _statusEffectsController = null;
            _miscStatsController = null;
            return releasableObjects;
        }

        /// <summary>
        /// Empty override, so this class shows no build zone notification.
        /// </summary>
        protected override void ShowBuildZoneNotification()
        {
        }

        protected override void CloseMainViews()
        {
                // Bars close first, then particles are hidden and misc stats closed, and the base
                // views close last.
                _statusEffectsController.Close(false);
                _livesStatsController.Close(false);
                _absorptionStatsController.Close(false);
                _armorStatsController.Close(false);
                _oxygenStatsController.Close(false);
                HungerStatsController.Close(false);
                PlayerController.HideParticles();
                _miscStatsController.Close(false);
                base.CloseMainViews();
        }
        #endregion

        #region drop functions

        private void InventoryOnInventorySlotChanged(int slot, ItemStack itemStack)
        {
            // Only slots below 36 trigger a hotbar refresh. Higher slots are ignored here.
            if (slot < 36)
            {
                _toolboxController.UpdateHotBar(slot);
            }
        }

        protected override void OptionsInitialize(OptionsItemType changedOptions = OptionsItemType.All, bool initialize = true)
        {
            base.OptionsInitialize(changedOptions, initialize);
            // Only an FPS option change moves the status effect row, because its parent depends on
            // that option.
            if (changedOptions.HasFlag(OptionsItemType.EnableFPS))
            {
                SetStatusEffectsAnchor();
            }
        }

        protected override void ShowMainViews()
        {
                base.ShowMainViews();
                PlayerController.ShowParticles();
                // While chat is expanded, base views and particles are still shown, but the bars
                // stay hidden.
                if (IsChatExpanded)
                    return;

                _statusEffectsController.ShowView();
                _livesStatsController.ShowView();
                _absorptionStatsController.ShowView();
                _armorStatsController.ShowView();

                ShowOxygenStats(PlayerController.IsHeadInWater);

                HungerStatsController.ShowView();
                _miscStatsController.ShowView();
        }

        public void ShowOxygenStats(bool isShow)
        {
            // Both branches call through IViewController. The offset is then recomputed because
            // oxygen visibility changes which bar the messages follow.
            if (isShow)
            {
                ((IViewController)_oxygenStatsController).ShowView();
            }
            else
            {
                ((IViewController)_oxygenStatsController).Close(false);
            }
            UpdateVerticalOffset();
        }

        #endregion

        #region handlers

        private void ToolboxControllerOnArmorChanged(IToolButton toolButton)
        {
            if (ArmorChanged != null)
            {
                ArmorChanged.Invoke(toolButton);
            }
        }

        private void ToolboxControllerOnInventoryToolButtonLongPressed(IToolButton toolButton)
        {
            // A long press on an empty slot drops nothing.
            if (toolButton.ItemStack == null)
            {
                return;
            }
            if (DropItem != null)
            {
                DropItem(toolButton.ItemStack, toolButton.Index);
            }
            return;
        }

        private void ToolboxControllerOnTileEntitySlotClicked(ITileEntity tileEntity, ItemStack itemStack, int index, bool toPlayerInventory, int targetSlot)
        {
            if (TileEntitySlotClicked != null)
            {
                TileEntitySlotClicked(tileEntity, itemStack, index, toPlayerInventory, targetSlot);
            }
        }

        private void ToolboxControllerOnToolboxWindowClosed()
        {
            if (ToolboxWindowClosed != null)
            {
                ToolboxWindowClosed();
            }
        }

        #endregion

        #region properties

        protected override ReadyFlags AllReadyFlags
        {
            get
            {
                return ReadyFlags.PositionInfo | ReadyFlags.Chat | ReadyFlags.Toolbox | ReadyFlags.MediaShare | ReadyFlags.TopButtons;
            }
        }

        protected override GameType Type
        {
            get
            {
                return GameType.Survival;
            }
        }

        #endregion

        public void CloseInventory()
        {
            _toolboxController.CloseInventory();
        }

        private void SetStatusEffectsAnchor()
        {
            // With FPS enabled the row hangs under the FPS widget. Otherwise it hangs under the
            // menu buttons background.
            _statusEffectsController.SetParent(OptionsService.Options.EnableFPS ? FPSController.Widget.cachedTransform : TopButtonsController.MenuButtonsBackground);
        }

        private void SetMiscStatAnchor(int[] absolute, float[] relative)
        {
            // Anchoring to the status effect widget makes misc stats move whenever the row is
            // re-parented or resized.
            _miscStatsController.SetAnchor(new AnchorAdvanced(_statusEffectsController.Widget.cachedTransform, absolute, relative));
        }
    }
}
