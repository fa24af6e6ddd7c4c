/*
 * Builds the HUD's top bar: chat, toggle-chat with a chat-type drop-down, teleport, store, menu
 * and camera buttons. Subclasses choose the active set through AllReadyFlags. The constructor
 * wires the clicks and one one-shot onChange listener for each active button. Each listener sets
 * its bit in _readyFlags and unsubscribes itself, and once the bits equal AllReadyFlags, OnReady
 * measures DeadAreas and raises Ready. SetOffset shifts the chat and menu anchors, resets the
 * flags and re-subscribes the listeners so the cycle runs again. If it is called before readiness,
 * the offset is stored and applied from OnReady.
 */
using System;
using System.Collections.Generic;
using Planet.Enums.View;
using Planet.Service.Localization;
using Planet.Tools;
using Planet.Tools.NGUIExtensions;
using Planet.View.Shared.DropDown;
using Planet.View.Shared.DropDown.DropDownItem;
using Planet.View.UIRootInheritor;
using Uniject;
using Uniject.Impl;
using UnityEngine;

namespace Planet.View.Game.HUD.TopButtons
{
    public abstract class TopButtonsView : View, ITopButtonsView
    {
        public event Action<TopButtonsButtonType> ButtonClick;
        public event Action<ChatButtonType> DropDownItemClicked;
        public event Action<bool> DropDownStateChange;
        /// <summary>
        /// Raised from OnReady once DeadAreas is rebuilt. An applied SetOffset restarts the cycle,
        /// so Ready can be raised again.
        /// </summary>
        public event Action Ready;

        /// <summary>
        /// Buttons the subclass uses. This set decides which handlers are wired, which buttons are
        /// disabled and which bits _readyFlags must reach.
        /// </summary>
        protected abstract ReadyFlags AllReadyFlags { get; }

        public void SetChatFilteredFlag(bool isChatFiltered)
        {
           _filterIconTransform.gameObject.SetActive(isChatFiltered);
        }

        public void SetToggleChatButtonIconZRotation(float z)
        {
            // z replaces the quaternion's raw z component rather than being converted from an
            // angle; x, y and w are kept.
            _toggleChatButtonIconTransform.rotation = new Quaternion(_toggleChatButtonIconTransform.rotation.x, _toggleChatButtonIconTransform.rotation.y, z, _toggleChatButtonIconTransform.rotation.w);
        }

        public void ShowFriendshipNotification(bool state)
        {
            // Under parental control nothing changes, including the toggle button's notification
            // sprite.
            if (_parentalControlEnabled)
            {
                return;
            }

            _toggleChatButtonNotification.enabled = state;

            // Looked up on every call. If the list lacks the friendship item, the toggle
            // notification has already been updated but no item is.
            IChatButtonTypeDropDownItem chatButtonTypeDropDownItem = (IChatButtonTypeDropDownItem) _dropDown.GetItemByModel(ChatButtonType.Friendship);

            if (chatButtonTypeDropDownItem == null)
            {
                SLogger.LogError(SLogger.LogComponents.Friendship, "Can't get friendship drop down list item");
                return;
            }

            chatButtonTypeDropDownItem.ShowNotification(state);
        }

        public UISprite ChatButtonsBackground
        {
            get { return _chatButton.Background; }
        }

        /// <summary>
        /// Null until OnReady, and null again after each applied SetOffset. Order: chat, teleport,
        /// store and menu (each only if active), camera always, then toggle and an empty drop-down
        /// slot when Toggle is active.
        /// </summary>
        public List<Rect> DeadAreas { get; private set; }

        public ITransform DropDownTransform { get; private set; }

        public Transform MenuButtonsBackground
        {
            get { return _menuButton.Background.cachedTransform; }
        }

        public Transform StoreButtonsBackground
        {
            get { return _storeButton.Background.cachedTransform; }
        }

        public Transform HelpButtonsBackground
        {
            get { return _helpButton.Background.cachedTransform; }
        }

        public Transform ToggleChatButtonsWidgetTransform
        {
            get { return _toggleChatButton.transform; }
        }

        public void SetDropDownListItems(List<IDropDownItem<ChatButtonType>> list)
        {
            _dropDown.Initialize(list, UIPopupList.Position.Below);
            _dropDown.Obj.Transform.Transform.ChangeLabelFont(LocalizationService.LabelFont);
        }

        public void SetOffset(int offset)
        {
            // Until every active button has reported, the value is only stored, and OnReady calls
            // back here with it.
            if (_readyFlags != AllReadyFlags)
            {
                _offset = offset;
                return;
            }

            SLogger.Log(SLogger.LogComponents.GUI, () => string.Format("Set offset: {0} | {1} | {2} | {3}", offset, _readyFlags == AllReadyFlags, _readyFlags, _originalChatButtonAnchors));

            // Starts a fresh ready cycle. DeadAreas stays null, so drop-down changes are ignored
            // until every active button reports again.
            _readyFlags = ReadyFlags.None;
            DeadAreas = null;
            // Converts the screen offset to local units, rounded up: an offset of 30 at scale 0.8
            // gives 37.5, so 38.
            offset = Mathf.CeilToInt(offset / Obj.Transform.LocalScale.x);

            // Measured from the constructor's original anchors, so repeated calls don't
            // accumulate. Lowering bottom and top by the same amount moves the button without
            // resizing it.
            _chatButton.Background.SetUnifiedAnchor(_originalChatButtonAnchors.Target,
                _originalChatButtonAnchors.LeftAbsolute,
                _originalChatButtonAnchors.RightAbsolute,
                _originalChatButtonAnchors.BottomAbsolute - offset,
                _originalChatButtonAnchors.TopAbsolute - offset);

            _menuButton.Background.SetUnifiedAnchor(_originalMenuButtonAnchors.Target,
                _originalMenuButtonAnchors.LeftAbsolute,
                _originalMenuButtonAnchors.RightAbsolute,
                _originalMenuButtonAnchors.BottomAbsolute - offset,
                _originalMenuButtonAnchors.TopAbsolute - offset);

            // After chat moves, toggle and teleport are re-anchored and their one-shot listeners
            // are re-added. When Chat is active, ChatButtonBackgroundOnChange clears chat's
            // onChange, this lambda included.
            _chatButton.Background.onChange += () =>
            {
                ChatButtonBackgroundOnChange();
                _toggleChatButton.Background.ResetAndUpdateAnchors();
                _teleportButton.Background.ResetAndUpdateAnchors();
                if (HasFlag(ReadyFlags.Toggle))
                {
                    _toggleChatButton.Background.onChange += ToggleChatButtonBackgroundOnChange;
                }
                if (HasFlag(ReadyFlags.Teleport))
                {
                    _teleportButton.Background.onChange += TeleportButtonBackgroundOnChange;
                }
            };

            // The menu side does the same: store follows the moved menu button, and the camera
            // anchors are refreshed.
            _menuButton.Background.onChange += () =>
            {
                MenuButtonBackgroundOnChange();
                _storeButton.Background.ResetAndUpdateAnchors();
                if (HasFlag(ReadyFlags.Store))
                {
                    _storeButton.Background.onChange += StoreButtonBackgroundOnChange;
                }
                _cameraButton.ResetAndUpdateAnchors();
            };
        }

        public void SetParentalControl(bool enable)
        {
            // Without an active chat button this is ignored and _parentalControlEnabled stays
            // false.
            if (!HasFlag(ReadyFlags.Chat))
            {
                return;
            }

            _parentalControlEnabled = enable;

            _chatButton.transform.Find("Icon").GetComponent<UISprite>().spriteName = _parentalControlEnabled
                ? "FriendshipWhite"
                : "Chat";

            _toggleChatButton.Enabled = !_parentalControlEnabled;

            // With parental control on, teleport takes the disabled toggle button's anchors. With
            // it off, teleport returns to its original anchors.
            _teleportButton.Background.SetUnifiedAnchor(_parentalControlEnabled ? _toggleChatButton.Background.GetAnchorsAbsolute() : _originalTeleportButtonAnchors);
        }

        public void UpdateHudColors(Color color)
        {
            _chatButtonFrame.color = color;
            _teleportButtonFrame.color = color;
            _toggleChatButtonFrame.color = color;
            _menuButtonFrame.color = color;
            _storeButtonFrame.color = color;
            _cameraButtonFrame.color = color;
        }

        public void HideDropDown()
        {
            _dropDown.Close();
        }

        public override void Show()
        {
            base.Show();
            // Closed after showing so the bar never reappears with the list open.
            _dropDown.Close();
        }

        /// <summary>
        /// List background whose rect fills the drop-down dead-area slot while the list is open.
        /// </summary>
        [Specify("ToggleChatButton/Items/Background")]
        private UISprite _backgroundItems;

        [Specify("ChatButton")]
        private UIButtonAdv _chatButton;

        [Specify("ChatButton/Frame")]
        private UISprite _chatButtonFrame;

        [Specify("ToggleChatButton", CreateIfMissing = true)]
        private DropDown<ChatButtonType> _dropDown;

        [Specify("PlayerTeleport")]
        private UIButtonAdv _teleportButton;

        [Specify("PlayerTeleport/Frame")]
        private UISprite _teleportButtonFrame;

        [Specify("ToggleChatButton")]
        private UIButtonAdv _toggleChatButton;

        [Specify("ToggleChatButton/Frame")]
        private UISprite _toggleChatButtonFrame;

        [Specify("ToggleChatButton/Notification")]
        private UISprite _toggleChatButtonNotification;

        [Specify("ToggleChatButton/Icon")]
        private Transform _toggleChatButtonIconTransform;

        [Specify("ToggleChatButton/FilterIcon")]
        private Transform _filterIconTransform;

        [Specify("MenuButton")]
        private UIButtonAdv _menuButton;

        [Specify("MenuButton/Frame")]
        private UISprite _menuButtonFrame;

        [Specify("StoreButton")]
        private UIButtonAdv _storeButton;

        [Specify("CameraButton")]
        private UIButtonAdv _cameraButton;

        [Specify("CameraButton/Frame")]
        private UISprite _cameraButtonFrame;

        [Specify("StoreButton/Frame")]
        private UISprite _storeButtonFrame;

        [Specify("HelpButton")]
        private UIButtonAdv _helpButton;

        [Specify("StoreStandButton")]
        private UIButtonAdv _storeStandButton;

        /// <summary>
        /// Captured at the end of the constructor. SetOffset and SetParentalControl measure from
        /// these.
        /// </summary>
        private readonly AnchorAbsolute _originalChatButtonAnchors;
        private readonly AnchorAbsolute _originalMenuButtonAnchors;
        private readonly AnchorAbsolute _originalTeleportButtonAnchors;

        /// <summary>
        /// Offset waiting for readiness; 0 means none is pending.
        /// </summary>
        private int _offset;
        private bool _parentalControlEnabled;

        /// <summary>
        /// Bits of the active buttons that have reported a layout change since the last reset.
        /// </summary>
        private ReadyFlags _readyFlags;

        protected TopButtonsView(TestableGameObject obj, IUIRootInheritor uiRootInheritor, ILocalizationService localizationService)
            : base(obj, localizationService)
        {
            _dropDown.Clicked += DropDownOnClicked;
            _dropDown.DropDownStateChanged += DropDownOnDropDownStateChanged;

            DropDownTransform = _dropDown.ItemsTransform;

            _chatButton.Background.SetAnchor(uiRootInheritor.Transform);
            _dropDown.ItemsBackground.rightAnchor.target = _dropDown.ItemsBackground.leftAnchor.target = uiRootInheritor.Transform;

            // Subscribed even when Chat is inactive; in that case it disables the chat button on
            // change.
            _chatButton.Background.onChange += ChatButtonBackgroundOnChange;

            if (HasFlag(ReadyFlags.Chat))
            {
                _chatButton.Clicked += () => OnButtonClick(TopButtonsButtonType.Chat);
            }

            if (HasFlag(ReadyFlags.Toggle))
            {
                _toggleChatButton.Background.onChange += ToggleChatButtonBackgroundOnChange;
                _toggleChatButton.Clicked += () => OnButtonClick(TopButtonsButtonType.ToggleChat);
            }
            else
            {
                _toggleChatButton.Enabled = false;
            }

            if (HasFlag(ReadyFlags.Teleport))
            {
                _teleportButton.Background.onChange += TeleportButtonBackgroundOnChange;
                _teleportButton.Clicked += () => OnButtonClick(TopButtonsButtonType.PlayersList);
            }
            else
            {
                _teleportButton.Enabled = false;
            }

            // Help and store-stand buttons are disabled for every subclass.
            _helpButton.Enabled = false;
            _storeStandButton.Enabled = false;

            if (HasFlag(ReadyFlags.Store))
            {
                _storeButton.Background.onChange += StoreButtonBackgroundOnChange;
                _storeButton.Clicked += () => OnButtonClick(TopButtonsButtonType.Store);
            }
            else
            {
                _storeButton.Enabled = false;
                // With no store, the camera is anchored to the menu button using the store's
                // absolute offsets.
                AnchorAbsolute n = _storeButton.Background.GetAnchorsAbsolute();
                _cameraButton.Background.SetUnifiedAnchor(_menuButton.gameObject.transform, n.LeftAbsolute, n.RightAbsolute, n.BottomAbsolute, n.TopAbsolute);
            }

            _menuButton.Background.SetAnchor(uiRootInheritor.Transform);
            _menuButton.Background.onChange += MenuButtonBackgroundOnChange;
            if (HasFlag(ReadyFlags.Menu))
            {
                _menuButton.Clicked += () => OnButtonClick(TopButtonsButtonType.Menu);
            }

            if (!PlatformDependentConstants.StoreEnabled)
            {
                // Without a platform store, the store button stays but shows the Gear icon.
                _storeButton.transform.Find("Icon").GetComponent<UISprite>().spriteName = "Gear";
            }

            // Read after all the anchoring above, so the originals include it.
            _originalMenuButtonAnchors = _menuButton.Background.GetAnchorsAbsolute();
            _originalChatButtonAnchors = _chatButton.Background.GetAnchorsAbsolute();
            _originalTeleportButtonAnchors = _teleportButton.Background.GetAnchorsAbsolute();

            // Camera clicks are wired for every subclass, outside the flag checks.
            _cameraButton.Clicked += () => OnButtonClick(TopButtonsButtonType.Camera);
        }

        protected void DropDownOnDropDownStateChanged(bool state)
        {
            // Before readiness, DeadAreas may be null. The event is dropped here and not forwarded
            // to DropDownStateChange.
            if (_readyFlags != AllReadyFlags)
            {
                return;
            }

            // Overwrites the last entry, which is the empty slot OnReady adds with Toggle. It
            // holds the list rect while open and an empty rect when closed.
            DeadAreas[DeadAreas.Count - 1] = state
                ? _backgroundItems.GetWidgetRect(Obj.Transform.LocalScale.x)
                : new Rect();
            OnDropDownStateChanged(state);
        }

        private void ChatButtonBackgroundOnChange()
        {
            // Sets the bit, then clears every onChange handler so this runs once per cycle.
            if (HasFlag(ReadyFlags.Chat))
            {
                _readyFlags |= ReadyFlags.Chat;
                _chatButton.Background.onChange = null;
                OnReady();
            }
            else
            {
                // An inactive chat button stays subscribed, so it is disabled again on each
                // change.
                _chatButton.Enabled = false;
            }
        }

        private bool HasFlag(ReadyFlags flag)
        {
            // Checks the configured set, not progress. For Store|Menu (24), Chat gives 24 & 1 = 0,
            // so false.
            return (AllReadyFlags & flag) != 0;
        }

        private void MenuButtonBackgroundOnChange()
        {
            if (HasFlag(ReadyFlags.Menu))
            {
                _readyFlags |= ReadyFlags.Menu;
                _menuButton.Background.onChange = null;
                OnReady();
            }
            else
            {
                _menuButton.Enabled = false;
            }
        }

        private void OnDropDownStateChanged(bool state)
        {
            if (DropDownStateChange != null)
            {
                DropDownStateChange(state);
            }
        }

        private void OnReady()
        {
            // Each listener calls here; only the last one to arrive gets past this check.
            if (AllReadyFlags != _readyFlags)
            {
                return;
            }

            // A stored offset is applied instead. SetOffset resets the flags, so dead areas are
            // built on the next complete cycle.
            if (_offset != 0)
            {
                SetOffset(_offset);
                _offset = 0;
                return;
            }

            float scale = Obj.Transform.LocalScale.x;
            DeadAreas = new List<Rect>();

            if (HasFlag(ReadyFlags.Chat))
            {
                DeadAreas.Add(_chatButton.Background.GetWidgetRect(scale));
            }

            if (HasFlag(ReadyFlags.Teleport))
            {
                DeadAreas.Add(_teleportButton.Background.GetWidgetRect(scale));
            }

            if (HasFlag(ReadyFlags.Store))
            {
                DeadAreas.Add(_storeButton.Background.GetWidgetRect(scale));
            }

            if (HasFlag(ReadyFlags.Menu))
            {
                DeadAreas.Add(_menuButton.Background.GetWidgetRect(scale));
            }

            DeadAreas.Add(_cameraButton.Background.GetWidgetRect(scale));

            // Survival's full set (31) gives seven entries, with the drop-down slot at index 6.
            if (HasFlag(ReadyFlags.Toggle))
            {
                DeadAreas.Add(_toggleChatButton.Background.GetWidgetRect(scale));
                DeadAreas.Add(new Rect());
            }

            if (Ready != null)
            {
                Ready();
            }
        }

        private void StoreButtonBackgroundOnChange()
        {
            // Subscribed only when Store is active, so the bit is set without a check. Clearing
            // onChange makes the handler one-shot.
            _readyFlags |= ReadyFlags.Store;
            _storeButton.Background.onChange = null;
            OnReady();
        }

        private void TeleportButtonBackgroundOnChange()
        {
            // Same one-shot pattern as the store handler.
            _readyFlags |= ReadyFlags.Teleport;
            _teleportButton.Background.onChange = null;
            OnReady();
        }

        private void ToggleChatButtonBackgroundOnChange()
        {
            // Same one-shot pattern; this bit is required for the drop-down slot to exist.
            _readyFlags |= ReadyFlags.Toggle;
            _toggleChatButton.Background.onChange = null;
            OnReady();
        }

        protected virtual void OnButtonClick(TopButtonsButtonType buttonType)
        {
            // ToggleChat clicks are swallowed under parental control; other buttons still raise
            // ButtonClick.
            if (buttonType == TopButtonsButtonType.ToggleChat && _parentalControlEnabled)
            {
                return;
            }

            if (ButtonClick != null)
            {
                ButtonClick(buttonType);
            }
        }

        private void DropDownOnClicked(ChatButtonType buttonType)
        {
            // The list is closed before listeners run.
            _dropDown.Close();

            if (DropDownItemClicked != null)
            {
                DropDownItemClicked(buttonType);
            }
        }

        /// <summary>
        /// Power-of-two bits combined with | in AllReadyFlags. StoreStand and Help are never
        /// checked here, since those buttons are always disabled.
        /// </summary>
        [Flags]
        protected enum ReadyFlags
        {
            None = 0,
            Chat = 1,
            Toggle = 2,
            Teleport = 4,
            Store = 8,
            Menu = 16,
            StoreStand = 32,
            Help = 64
        }
    }
}
