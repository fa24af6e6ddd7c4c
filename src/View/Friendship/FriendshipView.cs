/*
 * Drives the friendship window by wiring the prefab's buttons, inputs and the user and chat lists
 * to its own events, so a presenter reacts to clicks and submissions while this class only
 * reflects state. The three filter buttons form a toggle group in which at most one stays
 * selected, and each click reports its filter. A dictionary maps each button to its filter value.
 * SetModel pulls filter and list state from the view models, and Close clears the search text and
 * filter selection before the base class closes the window.
 */
using System;
using System.Collections.Generic;
using Planet.Enums;
using Planet.Model.View.Friendship;
using Planet.Service.Localization;
using Planet.Tools;
using Planet.Tools.NGUIExtensions;
using Planet.View.Friendship.FriendshipChatItemsList;
using Planet.View.Friendship.FriendshipItemsList;
using Planet.View.FriendshipListItem.Friendship;
using Planet.View.UIRootInheritor;
using Uniject;
using Uniject.Impl;

namespace Planet.View.Friendship
{
    internal class FriendshipView : OffsettableView, IFriendshipView
    {
        [Specify("BackgroundInner/BackButton")]
        private UIButtonAdv _backButton;

        [Specify] private UISprite _background;

        [Specify("BackgroundInner/Chat/List")]
        private IFriendshipChatItemsList _chatList;

        [Specify("BackgroundInner/TopStrip/CloseButton")]
        private UIButtonAdv _closeButton;

        [Specify("BackgroundInner/Players/Filters/Friends")]
        private UIButtonAdv _friendsFilterButton;

        [Specify("BackgroundInner/TopStrip/Label")]
        private UILabel _label;

        [Specify("BackgroundInner/Chat/Input")]
        private UIInputAdvanced _messageInput;

        [Specify("BackgroundInner/Players/Filters/Online")]
        private UIButtonAdv _onlineFilterButton;

        [Specify("BackgroundInner/Players/Filters/Pending")]
        private UIButtonAdv _pendingFilterButton;

        [Specify("BackgroundInner/Players/SearchInput")]
        private UIInputAdvanced _searchInput;

        [Specify("BackgroundInner/Players/List")]
        private IFriendshipItemsList _usersList;

        /// <summary>
        /// Maps each filter button to the filter it reports; FilterButtonOnClicked looks up the
        /// clicked button here, and ClearFilters walks it to deselect the buttons.
        /// </summary>
        private readonly Dictionary<UIButtonAdv, FriendshipFilter> _filters;

        public FriendshipView(
            [Resource("Prefabs/View/Friendship/Friendship",
                ScenePath = "UI Root/Shared")] TestableGameObject obj,
            IUIRootInheritor uiRootInheritor,
            ILocalizationService localizationService)
            : base(obj, localizationService)
        {
            // The widget fields are used right away, so they are already bound from the prefab
            // when this body runs. Back and close both route to the same escape handling.
            _background.SetAnchor(uiRootInheritor.Transform);
            _closeButton.Clicked += CloseButtonOnClicked;
            _backButton.Clicked += BackButtonOnClicked;
            _usersList.Clicked += UsersListOnClicked;
            EventDelegate.Add(_searchInput.onSubmit, SearchInputOnSubmit);
            EventDelegate.Add(_messageInput.onSubmit, MessageInputOnSubmit);
            EventDelegate.Add(_messageInput.onChange, MessageInputOnChange);
            _onlineFilterButton.Clicked += OnlineFilterButtonOnClicked;
            _pendingFilterButton.Clicked += PendingFilterButtonOnClicked;
            _friendsFilterButton.Clicked += FriendsFilterButtonOnClicked;

            _filters = new Dictionary<UIButtonAdv, FriendshipFilter>
            {
                {_friendsFilterButton, FriendshipFilter.Friends},
                {_onlineFilterButton, FriendshipFilter.Online},
                {_pendingFilterButton, FriendshipFilter.Pending}
            };
            // The chat list's instruction button is forwarded unchanged through
            // InstructionButtonClicked.
            _chatList.InstructionButtonClicked += ChatListOnInstructionButtonClicked;
        }

        public event Action<FriendshipFilter> FilterButtonClicked;
        public event Action<bool> InstructionButtonClicked;
        public event Action<string> MessageInputSubmit;
        public event Action<string> SearchInputSubmit;
        public event Action<UserInfo, FriendshipAction> UserClicked;

        public void AddLastChatMessage()
        {
            _chatList.AddLastChatMessage();
        }

        public void ClearMessageInput()
        {
            _messageInput.Value = string.Empty;
        }

        public void ClearUsersList()
        {
            _usersList.Clear();
        }

        public void DisableActionButtons(UserInfo selectedUser)
        {
            IFriendshipListItem friendshipListItem = _usersList.GetItemByUserId(selectedUser.Id);
            // Returns quietly when the user has no item in the current list, leaving the chat
            // instructions as they are.
            if (friendshipListItem == null) { return; }
            
            friendshipListItem.DisableActionButtons();
            _chatList.DisableInstructions();
        }

        public void SelectInput()
        {
            NGUIExtensions.Select(_messageInput);
        }

        public void SelectUser(UserInfo selectedUser, bool chatEnabled)
        {
            _usersList.SelectUser(selectedUser.Id);
            // Chat input is enabled only for an approved friendship with chat allowed; for a
            // pending user, or with chat off, it stays inactive.
            _messageInput.Active = selectedUser.Status == FriendshipStatus.Approved && chatEnabled;
            IFriendshipListItem userListItem = _usersList.GetItemByUserId(selectedUser.Id);

            if (userListItem == null)
            {
                // The list was just asked to select this id, so a missing item is logged as an
                // error and the instruction check below is skipped.
                SLogger.LogError(SLogger.LogComponents.Friendship,
                    "itemByUserId == null in SelectUser method. This shouldn't happen.");
                return;
            }

            // Once an action was taken on the item or approval has begun, the chat instructions
            // are turned off.
            if (userListItem.ActionPerformed || selectedUser.IsApproveStarted)
            {
                _chatList.DisableInstructions();
            }
        }

        public void SetInputLengthRestrictions(int maxMessageLength, int maxPlayerNameLength)
        {
            _messageInput.characterLimit = maxMessageLength;
            _searchInput.characterLimit = maxPlayerNameLength;
        }

        public void SetModel(IFriendshipItemsListViewModel itemsListViewModel,
            IFriendshipChatListViewModel chatListViewModel, bool initializeUsersList, bool chatEnabled)
        {
            // The model's filter is a set of flags, so each button is selected on its own from its
            // own flag.
            _onlineFilterButton.SetSelectedState(FriendshipFilterExtensions.HasFlag(itemsListViewModel.Filter, FriendshipFilter.Online));
            _friendsFilterButton.SetSelectedState(FriendshipFilterExtensions.HasFlag(itemsListViewModel.Filter, FriendshipFilter.Friends));
            _pendingFilterButton.SetSelectedState(FriendshipFilterExtensions.HasFlag(itemsListViewModel.Filter, FriendshipFilter.Pending));

            // When false, the current list contents are kept and only the filter buttons and the
            // chat list are refreshed.
            if (initializeUsersList)
            {
                _usersList.Initialize(itemsListViewModel);
            }

            _chatList.Initialize(chatListViewModel, true, chatEnabled);
        }

        public void ShowUserNotification(long userId)
        {
            _usersList.ShowUserNotification(userId);
        }

        #region view

        public override void Close()
        {
            // Search text and filter selection are cleared before the base close, so the window
            // next opens without a stale query or selected filter.
            _searchInput.ClearInput();
            ClearFilters();
            base.Close();
        }

        private void BackButtonOnClicked()
        {
            OnEscapePressed();
        }

        private void ChatListOnInstructionButtonClicked(bool isMarkButton)
        {
            OnInstructionButtonClicked(isMarkButton);
        }

        private void CloseButtonOnClicked()
        {
            OnEscapePressed();
        }

        private void FriendsFilterButtonOnClicked()
        {
            FilterButtonOnClicked(_friendsFilterButton);
        }

        private void OnlineFilterButtonOnClicked()
        {
            FilterButtonOnClicked(_onlineFilterButton);
        }

        private void PendingFilterButtonOnClicked()
        {
            FilterButtonOnClicked(_pendingFilterButton);
        }

        private void UsersListOnClicked(UserInfo userInfo, FriendshipAction friendshipAction)
        {
            OnUserClicked(userInfo, friendshipAction);
        }

        protected override List<OriginalAnchor> GetOriginalAnchors(Ads.OffsetDirection offsetDirection)
        {
            // Only the background is anchored with an offset.
            return new List<OriginalAnchor> { new OriginalAnchor(_background, true) };
        }

        protected override void UpdateLocalization()
        {
            _label.text = LangResources.Friendship.WindowName;
            _onlineFilterButton.Label.text = LangResources.Friendship.OnlineFilter;
            _pendingFilterButton.Label.text = LangResources.Friendship.PendingFilter;
            _friendsFilterButton.Label.text = LangResources.Friendship.FriendsFilter;
            _messageInput.defaultText = LangResources.Friendship.EnterMessage;
            _searchInput.SetDefaultText(LangResources.Friendship.EnterNickname);
        }

        #endregion

        #region filter

        private void ClearFilters()
        {
            // Only selected buttons are changed, and nothing is raised here, so callers report
            // filter changes themselves.
            foreach (var button in _filters)
            {
                if (button.Key.IsSelected)
                {
                    button.Key.SetSelectedState(false);
                }
            }
        }

        /// <summary>
        /// Clicking an unselected button first clears the others and then toggles it on; clicking
        /// the selected one just toggles it off, leaving no filter chosen. Either way its filter is
        /// reported. E.g. clicking Online while Friends is selected leaves only Online on and
        /// raises Online.
        /// </summary>
        private void FilterButtonOnClicked(UIButtonAdv button)
        {
            if (button.IsSelected == false)
            {
                ClearFilters();
            }
            button.SetSelectedState(!button.IsSelected);
            
            OnFilterButtonClicked(_filters[button]);
        }

        #endregion
        
        #region inputs events

        private void MessageInputOnChange()
        {
            // A newline typed into the message box is taken as Enter and submits the message at
            // once.
            if (_messageInput.value.Contains(System.Environment.NewLine))
            {
                _messageInput.SubmitInput();
            }
        }

        private void MessageInputOnSubmit()
        {
            // Trims surrounding white space and strips any newline left by the change handler; the
            // cleaned text is written back and raised even when empty.
            _messageInput.value = _messageInput.value.Trim().Replace(System.Environment.NewLine, string.Empty);
            OnMessageInputSubmit(_messageInput.value);
        }

        private void SearchInputOnSubmit()
        {
            // A non-empty query becomes the field's default text; an empty one leaves the previous
            // default in place.
            string inputValue = _searchInput.value.Trim();
            if (!string.IsNullOrEmpty(inputValue))
            {
                _searchInput.defaultText = inputValue;
            }

            // A search clears the filter selection, so a query and a selected filter are never
            // shown as active together.
            ClearFilters();
            OnSearchInputSubmit(inputValue);
        }

        #endregion

        #region events

        private void OnFilterButtonClicked(FriendshipFilter filter)
        {
            // Copying the delegate first keeps the null check and the call on the same instance
            // even if a handler unsubscribes in between; the other raisers below do the same.
            Action<FriendshipFilter> handler = FilterButtonClicked;
            handler?.Invoke(filter);
        }

        private void OnInstructionButtonClicked(bool isMarkButton)
        {
            Action<bool> handler = InstructionButtonClicked;
            handler?.Invoke(isMarkButton);
        }

        private void OnMessageInputSubmit(string message)
        {
            Action<string> handler = MessageInputSubmit;
            handler?.Invoke(message);
        }

        private void OnSearchInputSubmit(string value)
        {
            Action<string> handler = SearchInputSubmit;
            handler?.Invoke(value);
        }

        private void OnUserClicked(UserInfo info, FriendshipAction friendshipAction)
        {
            Action<UserInfo, FriendshipAction> handler = UserClicked;
            handler?.Invoke(info, friendshipAction);
        }
        #endregion
    }
}
