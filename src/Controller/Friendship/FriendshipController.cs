/*
 * Runs the friends window: it connects the friendship service, the friend list and chat view
 * models, and the view, and turns the user's clicks and typing into service calls and screen
 * refreshes. Service events are attached in ShowView and detached in Hide, so the list reacts to
 * server updates only while the window is shown. Every refresh of the list goes through
 * RefreshUsersList and RefreshView, which keep the selected user, the chat panel and the unread
 * badges in step. When the window closes, the Closed event reports the action that caused it, so
 * the caller can start a teleport to a friend.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Planet.Controller.Friendship;
using Planet.Controller.Shared.AdsTools;
using Planet.Controller.Shared.TopNotification;
using Planet.Enums;
using Planet.Enums.View;
using Planet.Model.Options;
using Planet.Model.View.Friendship;
using Planet.Scripts.Enums.View;
using Planet.Service.Configuration;
using Planet.Service.Friendship;
using Planet.Service.ModalWindowsService;
using Planet.Tools;
using Planet.View;
using Planet.View.Friendship;

namespace Planet.Controller.Friendship
{
    internal class FriendshipController : OffsettableViewController, IFriendshipController
    {
        private readonly IFriendshipChatListViewModel _chatListViewModel;
        private readonly IDelayedStartLauncher _delayedStartLauncher;
        private readonly IFriendshipService _friendshipService;
        private readonly IFriendshipItemsListViewModel _itemsListViewModel;
        private readonly IOptions _options;
        private readonly IConfigurationService _configurationService;
        private readonly IAccount _account;
        private readonly ITopNotificationController _topNotificationController;
        private readonly IFriendshipView _view;
        private readonly IWindowsService _windowsService;
        /// <summary>
        /// Action reported through Closed when the window closes. Only a successful teleport click
        /// sets it to something other than None, and OnClosed resets it.
        /// </summary>
        private FriendshipAction _closeAction;
        /// <summary>
        /// Last action this controller asked the service to perform. Failure events for any other
        /// action are ignored, so a failure from elsewhere does not show a notification here.
        /// </summary>
        private FriendshipAction _lastAction;
        /// <summary>
        /// Friend chosen for a teleport. It is passed to Closed subscribers together with
        /// _closeAction and cleared afterwards.
        /// </summary>
        private UserInfo _teleportTargetUserInfo;
        /// <summary>
        /// True when the window was opened from inside the game. A teleport is then allowed only to
        /// a friend in the same server and room.
        /// </summary>
        private bool _inGame;

        #region CONSTRUCTOR

        public FriendshipController(IViewStack viewStack,
                                    IAdsToolsController adsToolsController,
                                    IFriendshipView view,
                                    IFriendshipService friendshipService,
                                    IFriendshipItemsListViewModel itemsListViewModel,
                                    IFriendshipChatListViewModel chatListViewModel,
                                    IWindowsService windowsService,
                                    ITopNotificationController topNotificationController,
                                    IDelayedStartLauncher delayedStartLauncher,
                                    IOptions options,
                                    IConfigurationService configurationService,
                                    IAccount account) : base(viewStack, adsToolsController, view)
        {
            _view = view;
            _friendshipService = friendshipService;
            _itemsListViewModel = itemsListViewModel;
            _chatListViewModel = chatListViewModel;
            _windowsService = windowsService;
            _topNotificationController = topNotificationController;
            _delayedStartLauncher = delayedStartLauncher;
            _options = options;
            _configurationService = configurationService;
            _account = account;

            // View events are wired once here, unlike service events, which are added and removed
            // with each show and hide.
            _view.SetInputLengthRestrictions(_friendshipService.MaxMessageLength, _friendshipService.MaxPlayerNameLength);
            _view.SearchInputSubmit += ViewOnSearchInputSubmit;
            _view.MessageInputSubmit += ViewOnMessageInputSubmit;
            _view.UserClicked += ViewOnUserClicked;
            _view.FilterButtonClicked += ViewOnFilterButtonClicked;
            _view.InstructionButtonClicked += ViewOnInstructionButtonClicked;
        }

        #endregion

        public event Action<FriendshipAction, UserInfo> Closed;

        /// <summary>
        /// long.MinValue means that no player was given. In that case the last user chatted with is
        /// opened instead, and if that is also long.MinValue no chat is selected.
        /// </summary>
        public void Show(long playerId = long.MinValue, bool inGame = false)
        {
            _inGame = inGame;
            // The view is shown before the user is looked up, so the list and the service
            // subscriptions exist before the delayed selection runs.
            ShowView(false);

            // Show selected user chat
            if (playerId == long.MinValue)
            {
                playerId = _friendshipService.LastChattedUser;
            }

            if (playerId != long.MinValue)
            {
                if (_friendshipService.AllUsers.TryGetValue(playerId, out var userInfo))
                {
                    ScrollToUser(userInfo);
                }
                else
                {
                    // An id that is missing from AllUsers is logged and skipped, and the window
                    // still opens with the default list.
                    SLogger.LogError(SLogger.LogComponents.Friendship, $"Can't find a user with id {playerId} in AllUsers collection");
                }
            }
        }

        public override void Close(bool forcibly = false)
        {
            base.Close(forcibly);
            // Removing every Closed handler means a later show needs fresh subscribers and cannot
            // call stale ones.
            Closed = null;
        }

        public override void Hide()
        {
            // The selection is cleared while the service handlers are still attached. The next
            // show then starts with no user selected and the service has SelectedUserId reset to
            // long.MinValue.
            DeselectUser();

            _friendshipService.ActionFailed -= FriendshipServiceOnActionFailed;
            _friendshipService.Chatted -= FriendshipServiceOnChatted;
            _friendshipService.FindUserSucceeded -= FriendshipServiceOnFindUserSucceeded;
            _friendshipService.FriendshipCancelled -= FriendshipServiceOnFriendshipCancelled;
            _friendshipService.FriendshipReplied -= FriendshipServiceOnFriendshipReplied;
            _friendshipService.FriendshipRequested -= FriendshipServiceOnFriendshipRequested;
            _friendshipService.FriendUpdated -= FriendshipServiceOnFriendUpdated;
            _friendshipService.FriendListUpdated -= FriendshipServiceOnFriendListUpdated;
            base.Hide();
        }

        public override void ShowView(bool nonStackable)
        {
            // ShowView can be called again while the view is already visible. This guard stops the
            // service handlers from being added twice, which would make every event fire its
            // handler twice.
            if (IsShown)
            {
                return;
            }

            _friendshipService.ActionFailed += FriendshipServiceOnActionFailed;
            _friendshipService.Chatted += FriendshipServiceOnChatted;
            _friendshipService.FindUserSucceeded += FriendshipServiceOnFindUserSucceeded;
            _friendshipService.FriendshipCancelled += FriendshipServiceOnFriendshipCancelled;
            _friendshipService.FriendshipReplied += FriendshipServiceOnFriendshipReplied;
            _friendshipService.FriendshipRequested += FriendshipServiceOnFriendshipRequested;
            _friendshipService.FriendUpdated += FriendshipServiceOnFriendUpdated;
            _friendshipService.FriendListUpdated += FriendshipServiceOnFriendListUpdated;

            base.ShowView(nonStackable);
            // Each show starts from the full user list with the default filter, whatever search or
            // filter was active before.
            RefreshUsersList(_friendshipService.AllUsers, FriendshipFilter.Default);
        }

        private void FriendshipServiceOnActionFailed(FriendshipAction friendshipAction)
        {
            // Only failures of the action this controller last started are handled. A failed chat
            // after a request, for example, is dropped if _lastAction has moved on.
            if (friendshipAction != _lastAction)
            {
                return;
            }

            string notification = LangResources.Friendship.SomethingWentWrong;
            bool refreshUsers;
            // Chooses the message and whether to reload the list. A request failure says that it
            // was already sent, a chat failure shows the generic text without a reload, and a
            // failed search, cancel or approve reloads the full list so that stale rows are
            // replaced. Other actions throw.
            switch (friendshipAction)
            {
                case FriendshipAction.FriendshipRequest:
                    notification = LangResources.Friendship.RequestAlreadySent;
                    refreshUsers = false;
                    break;
                case FriendshipAction.Chat:
                    refreshUsers = false;
                    break;
                case FriendshipAction.Search:
                case FriendshipAction.CancelFriendship:
                case FriendshipAction.ApproveFriendship:
                    refreshUsers = true;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(friendshipAction), friendshipAction, null);
            }

            ShowNotification(notification);
            if (refreshUsers)
            {
                RefreshUsersList(_friendshipService.AllUsers, FriendshipFilter.Default);
            }
        }

        private void FriendshipServiceOnChatted(long userId, string message, bool isMine)
        {
            // A message for the open chat is added to the chat panel. A message from anyone else
            // only sets an unread badge on that user's row.
            if (_itemsListViewModel.SelectedUser != null && _itemsListViewModel.SelectedUser.Id == userId)
            {
                _view.AddLastChatMessage();
            }
            else
            {
                _view.ShowUserNotification(userId);
            }
        }

        private void FriendshipServiceOnFindUserSucceeded(Dictionary<long, UserInfo> friendInfos)
        {
            // & binds tighter than |, so the new filter is Search | (current filter without
            // LocalSearch). For example, Online | LocalSearch becomes Search | Online: the
            // online/offline/friends choice is kept and the list is marked as server search
            // results.
            RefreshUsersList(friendInfos, FriendshipFilter.Search | _itemsListViewModel.Filter & ~FriendshipFilter.LocalSearch);
        }

        private void FriendshipServiceOnFriendListUpdated()
        {
            // The active search is re-run, local or server, so the list shows the new friend data
            // under the same search text. With no search active, the full list is reloaded.
            if (_itemsListViewModel.Filter.HasFlag(FriendshipFilter.LocalSearch))
            {
                LocalSearch(_itemsListViewModel.SearchText);
            }
            else if (_itemsListViewModel.Filter.HasFlag(FriendshipFilter.Search))
            {
                _friendshipService.SearchFriend(_itemsListViewModel.SearchText);
            }
            else
            {
                RefreshUsersList(_friendshipService.AllUsers, FriendshipFilter.Default);
            }
        }

        private void FriendshipServiceOnFriendshipCancelled(protocol.pUserInfo userInfo)
        {
            // The notification is queued and shown in every case. The search is re-run only when
            // the cancelled user's nickname contains the current search text, which this check
            // compares case-sensitively.
            ShowNotification(string.Format(LangResources.Friendship.FriendshipCancelled, userInfo.nickname), nguiFont: false, enqueue: true);
            if (!string.IsNullOrEmpty(_itemsListViewModel.SearchText) && userInfo.nickname.Contains(_itemsListViewModel.SearchText))
            {
                if (_itemsListViewModel.Filter.HasFlag(FriendshipFilter.LocalSearch))
                {
                    LocalSearch(_itemsListViewModel.SearchText);
                }
                else if (_itemsListViewModel.Filter.HasFlag(FriendshipFilter.Search))
                {
                    _friendshipService.SearchFriend(_itemsListViewModel.SearchText);
                }
            }
        }

        private void FriendshipServiceOnFriendshipReplied(protocol.pUserInfo userInfo, bool isAccepted)
        {
            string notification = isAccepted
                ? LangResources.Friendship.UserAcceptedFriendship
                : LangResources.Friendship.UserDeniedFriendship;

            ShowNotification(string.Format(notification, userInfo.nickname), nguiFont: false, enqueue: true);
        }

        private void FriendshipServiceOnFriendshipRequested(protocol.pUserInfo userInfo)
        {
            ShowNotification(string.Format(LangResources.Friendship.FriendshipRequested, userInfo.nickname), nguiFont: false, enqueue: true);
        }

        private void FriendshipServiceOnFriendUpdated(protocol.pUserInfo userInfo, bool notify)
        {
            // A user matching the current search text triggers the search again so that their row
            // is rebuilt. Any other update only redraws the view from the current models.
            if (!string.IsNullOrEmpty(_itemsListViewModel.SearchText) && userInfo.nickname.Contains(_itemsListViewModel.SearchText))
            {
                if (_itemsListViewModel.Filter.HasFlag(FriendshipFilter.LocalSearch))
                {
                    LocalSearch(_itemsListViewModel.SearchText);
                }
                else if (_itemsListViewModel.Filter.HasFlag(FriendshipFilter.Search))
                {
                    _friendshipService.SearchFriend(_itemsListViewModel.SearchText);
                }
            }
            else
            {
                RefreshView();
            }
        }

        private void ViewOnFilterButtonClicked(FriendshipFilter value)
        {
            // Clicking an active filter removes it: (Filter ^ value) | Default. Clicking a new one
            // clears Online, Offline and Friends and sets the clicked flag, so at most one of the
            // three is on. For example, Default | Online plus a Friends click gives Default |
            // Friends.
            if (_itemsListViewModel.Filter.HasFlag(value))
            {
                _itemsListViewModel.Filter = _itemsListViewModel.Filter ^ value | FriendshipFilter.Default;
            }
            else
            {
                _itemsListViewModel.Filter = _itemsListViewModel.Filter & ~(FriendshipFilter.Online | FriendshipFilter.Offline | FriendshipFilter.Friends) | value;
            }

            //Deselect user after filtering if there is no selected user among filtered
            if (_itemsListViewModel.SelectedUser != null)
            {
                bool selectedUserFound = false;
                // The rows of the filtered list are searched for the selected user's id. If that
                // user has been filtered out, the selection and the chat are cleared.
                foreach (var couple in _itemsListViewModel.Items)
                {
                    if (((UserInfo)couple.Second).Id == _itemsListViewModel.SelectedUser.Id)
                    {
                        selectedUserFound = true;
                        break;
                    }
                }

                if (!selectedUserFound)
                {
                    DeselectUser();
                }
            }

            RefreshView();
        }

        private void ViewOnInstructionButtonClicked(bool isMarkButton)
        {
            // With no user selected, the instruction buttons do nothing.
            UserInfo selectedUser = _itemsListViewModel.SelectedUser;
            if (selectedUser == null)
            {
                return;
            }

            // The mark button means approve for a pending request and send a request for a
            // stranger, and the other button denies a pending request. An approved friend has no
            // instruction buttons, and a stranger has no second button, so those cases are only
            // logged.
            switch (selectedUser.Status)
            {
                case FriendshipStatus.Approved:
                    SLogger.LogError(SLogger.LogComponents.Friendship, "This shouldn't happen [FriendshipController.ViewOnInstructionButtonClicked] FriendshipStatus.Approved");
                    break;
                case FriendshipStatus.Pending:
                    if (isMarkButton)
                    {
                        ApproveFriendship(selectedUser);
                    }
                    else
                    {
                        DenyFriendship(selectedUser);
                    }

                    break;
                case FriendshipStatus.None:
                    if (isMarkButton)
                    {
                        FriendshipRequest(selectedUser);
                    }
                    else
                    {
                        SLogger.LogError(SLogger.LogComponents.Friendship, "This shouldn't happen [FriendshipController.ViewOnInstructionButtonClicked] FriendshipStatus.None");
                    }

                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private void ViewOnMessageInputSubmit(string message)
        {
            UserInfo selectedUser = _itemsListViewModel.SelectedUser;
            if (selectedUser == null)
            {
                ShowNotification(LangResources.Friendship.SelectFriend, true, false);
                return;
            }

            // Messages can only be sent to approved friends. An empty message is refused before
            // any call to the service.
            switch (selectedUser.Status)
            {
                case FriendshipStatus.Approved:

                    if (string.IsNullOrEmpty(message))
                    {
                        ShowNotification(LangResources.Friendship.EmptyMessage, true, false);
                    }
                    else
                    {
                        // _lastAction is set before the call so that a failure reported by the
                        // service is matched and shown.
                        _lastAction = FriendshipAction.Chat;
                        _friendshipService.FriendChat(selectedUser.Id, message);
                        // The input is cleared right after the send, before the service confirms
                        // it. The message then reaches the chat panel through the Chatted event.
                        _view.ClearMessageInput();
                    }

                    break;
                case FriendshipStatus.None:
                case FriendshipStatus.Pending:
                    ShowNotification(LangResources.Friendship.CantChatWithStranger, true, false);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private void ViewOnSearchInputSubmit(string text)
        {
            // The text is stored first because later service events re-run the search with
            // SearchText.
            _itemsListViewModel.SearchText = text;

            // An empty submit ends the search and restores the full list with the default filter.
            if (string.IsNullOrEmpty(text))
            {
                RefreshUsersList(_friendshipService.AllUsers, FriendshipFilter.Default);
            }
            else
            {
                // Users already known are searched first. The result decides whether a server
                // search by nickname follows.
                bool localSearchSuccessful = LocalSearch(text);
                if (!localSearchSuccessful)
                {
                    GlobalSearch(text);
                }
            }
        }

        private void ViewOnUserClicked(UserInfo userInfo, FriendshipAction friendshipAction)
        {
            // The clicked action is stored before dispatch so that ActionFailed can match a
            // failure of this action.
            _lastAction = friendshipAction;
            switch (friendshipAction)
            {
                case FriendshipAction.FriendshipRequest:
                    FriendshipRequest(userInfo);
                    break;
                case FriendshipAction.CancelFriendship:
                    _windowsService.DialogWindowController.ShowCancelFriendshipDialog();

                    //Can't use lambda to create an anonymous subscriber because we need to unsubscribe
                    Action<WindowButtonType> action = null;
                    // The handler removes itself on the first close, so opening the dialog again
                    // does not stack handlers. Only the positive button cancels the friendship and
                    // locks the row's buttons.
                    action = type =>
                    {
                        _windowsService.DialogWindowController.Closed -= action;
                        if (type == WindowButtonType.Positive)
                        {
                            DeselectUser();
                            _friendshipService.CancelFriendship(userInfo.Id);
                            _view.DisableActionButtons(userInfo);
                        }
                    };
                    _windowsService.DialogWindowController.Closed += action;
                    break;
                case FriendshipAction.Teleport:
                    // Teleport checks run in this order: online, not in battle, friend on a map,
                    // friend's server known to the configuration, and same server and room when
                    // inside the game. The first check that fails shows its message and stops.
                    if (userInfo.IsOnline)
                    {
                        if (_friendshipService.IsInBattle)
                        {
                            ShowNotification(LangResources.Friendship.TeleportInBattle, true, false);
                            return;
                        }

                        if (!userInfo.IsOnMap)
                        {
                            ShowNotification(LangResources.Friendship.UserIsntOnMap, true, false);
                            return;
                        }

                        if (!_configurationService.HasServer(userInfo.ServerId))
                        {
                            ShowNotification(LangResources.Friendship.UnableToTeleport, true, false);
                            return;
                        }

                        if (_inGame)
                        {
                            if (_configurationService.LastPlayedMode.ServerId != userInfo.ServerId || _account.Room.id != userInfo.Room.id)
                            {
                                ShowNotification(LangResources.Friendship.UserOnAnotherServer, true, false);
                                return;
                            }
                        }

                        // The action and target are stored before Close, because OnClosed reads
                        // them to tell Closed subscribers where to teleport.
                        _closeAction = FriendshipAction.Teleport;
                        _teleportTargetUserInfo = userInfo;
                        _view.DisableActionButtons(userInfo);
                        Close();
                    }
                    else
                    {
                        ShowNotification(LangResources.Friendship.TeleportOnlyOnlineUsers, true, false);
                    }

                    break;
                case FriendshipAction.ApproveFriendship:
                    ApproveFriendship(userInfo);
                    break;
                case FriendshipAction.DenyFriendship:
                    DenyFriendship(userInfo);
                    break;
                case FriendshipAction.Select:
                    // A row with id -1 starts a server search with the current search text instead
                    // of selecting a user.
                    if (userInfo.Id == -1L)
                    {
                        GlobalSearch(_itemsListViewModel.SearchText);
                    }
                    else
                    {
                        SelectUser(userInfo);
                    }

                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(friendshipAction), friendshipAction, null);
            }
        }

        protected override void OnClosed()
        {
            // Subscribers get the stored action and target, and then both are reset so that the
            // next close reports None unless a new teleport is chosen.
            OnClosed(_closeAction, _teleportTargetUserInfo);
            _lastAction = _closeAction = FriendshipAction.None;
            _teleportTargetUserInfo = null;
        }

        private void ApproveFriendship(UserInfo userInfo)
        {
            // The approval is marked on the UserInfo itself before the reply is sent, and the
            // row's buttons are then disabled until fresh data arrives.
            userInfo.IsApproveStarted = true;
            _friendshipService.FriendshipReply(userInfo.Id, true);
            _view.DisableActionButtons(userInfo);
        }

        private void DenyFriendship(UserInfo userInfo)
        {
            _view.DisableActionButtons(userInfo);
            _lastAction = FriendshipAction.ApproveFriendship;
            _friendshipService.FriendshipReply(userInfo.Id, false);
        }

        private void DeselectUser()
        {
            _itemsListViewModel.SelectedUser = null;
            // The service is told that no user is selected, using the same long.MinValue sentinel
            // that Show checks.
            _friendshipService.SelectedUserId = long.MinValue;
            // A null user clears the chat panel.
            RefreshChat(null);
            RefreshView();
        }

        private void FriendshipRequest(UserInfo userInfo)
        {
            _view.DisableActionButtons(userInfo);
            // The analytics event is logged before the request is sent, and the "sent" notice is
            // shown at once, without waiting for the server. A later failure is reported through
            // ActionFailed.
            AnalyticsWrapper.LogEventWithParameters("AddToFriends",
                                                             new Dictionary<string, string> { { "Method", "Through Main Buddy List window" } });
            _friendshipService.FriendshipRequest(userInfo.Id);
            ShowNotification(string.Format(LangResources.Friendship.RequestSent, userInfo.Nickname), false, false);
        }

        private void GlobalSearch(string text)
        {
            _lastAction = FriendshipAction.Search;
            // The list is emptied while waiting. FindUserSucceeded then fills it with the server
            // results.
            _view.ClearUsersList();
            _friendshipService.SearchFriend(text);
        }

        private bool LocalSearch(string text)
        {
            // Matching ignores case: the nickname and the search text are both lowercased, and any
            // substring counts. "ann" matches "JoANNa".
            var usersList = _friendshipService.AllUsers
                                              .Where(t => t.Value.Nickname.ToLower().Contains(text.ToLower()))
                                              .ToDictionary(t => t.Key, t => t.Value);
            // When nothing matches, the current list is left as it is.
            if (usersList.Count > 0)
            {
                RefreshUsersList(usersList, FriendshipFilter.LocalSearch | _itemsListViewModel.Filter & ~FriendshipFilter.Search);
            }

            return usersList.Count > 1;
        }

        private void OnClosed(FriendshipAction action, UserInfo userInfo)
        {
            Closed?.Invoke(action, userInfo);
        }

        private void RefreshChat(UserInfo userInfo)
        {
            // With markAsRead set, loading the history clears the unread state, so RefreshView
            // shows no badge for this user.
            List<ChatMessage> chatHistory = userInfo == null
                ? null
                : _friendshipService.GetChatHistory(userInfo.Id, markAsRead: true);

            // A null user gives a null history and a null status, which empties the chat panel.
            _chatListViewModel.Initialize(chatHistory, userInfo?.Status);
        }

        private void RefreshUsersList(IDictionary<long, UserInfo> friendInfos, FriendshipFilter friendshipFilter)
        {
            _itemsListViewModel.Initialize(friendInfos, friendshipFilter);
            UserInfo selectedUser = _itemsListViewModel.SelectedUser;
            if (selectedUser != null)
            {
                // The selection is replaced with the UserInfo from the new dictionary, so the view
                // model holds the latest data for that id. If the id is missing, the user is
                // deselected and the chat is cleared.
                if (friendInfos.ContainsKey(selectedUser.Id))
                {
                    _itemsListViewModel.SelectedUser = friendInfos[selectedUser.Id];
                    RefreshChat(_itemsListViewModel.SelectedUser);
                }
                else
                {
                    DeselectUser();
                }
            }

            RefreshView();
        }

        private void RefreshView(bool resetUsersListPosition = true)
        {
            // resetUsersListPosition is true by default. SelectUser passes false so that the list
            // keeps its scroll position when a row is clicked.
            _view.SetModel(_itemsListViewModel, _chatListViewModel, resetUsersListPosition, _options.EnableChat);
            if (_itemsListViewModel.SelectedUser != null)
            {
                _view.SelectUser(_itemsListViewModel.SelectedUser, _options.EnableChat);
            }

            foreach (var userInfo in _friendshipService.AllUsers.Values)
            {
                // Only approved friends can have unread badges, and the badge of the currently
                // selected friend is skipped.
                if (userInfo.Status != FriendshipStatus.Approved)
                {
                    continue;
                }

                if (_friendshipService.HasUnreadMessages(userInfo.Id))
                {
                    // When a user is selected, that user's open chat gets no unread badge here.
                    // Every other approved friend with unread messages gets one.
                    if (_itemsListViewModel.SelectedUser != null && userInfo.Id == _itemsListViewModel.SelectedUser.Id)
                    {
                        continue;
                    }

                    _view.ShowUserNotification(userInfo.Id);
                }
            }
        }

        private void ScrollToUser(UserInfo userInfo)
        {
            // Selection is delayed by 100 through the launcher so that the list built by ShowView
            // exists first. The input field is focused at once.
            _delayedStartLauncher.PerformAction(() => SelectUser(userInfo), 100);
            _view.SelectInput();
        }

        private void SelectUser(UserInfo userInfo)
        {
            // The service's selected id is set together with the view model, and then the chat and
            // the view are refreshed without moving the list.
            _friendshipService.SelectedUserId = userInfo.Id;
            _itemsListViewModel.SelectedUser = userInfo;
            RefreshChat(userInfo);
            RefreshView(false);
        }

        /// <summary>
        /// By default the notice uses the NGUI font and is queued behind others. The calls that
        /// pass false for enqueue are the immediate warnings about the user's own input.
        /// </summary>
        private void ShowNotification(string notification, bool nguiFont = true, bool enqueue = true)
        {
            _topNotificationController.ShowNotification(notification, TopNotificationSource.Friendship, nguiFont: nguiFont, enqueue: enqueue);
        }
    }
}
