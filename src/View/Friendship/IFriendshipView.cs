/*
 * Internal friendship window contract. It raises filter, instruction, message, search and
 * user-click events and takes two view models through SetModel. It manages the message input, user
 * selection, notifications and input length limits.
 */
using System;
using Planet.Enums;
using Planet.Model.View.Friendship;

namespace Planet.View.Friendship
{
    /// <summary>
    /// Because it has no access modifier the interface is internal, and a public interface cannot
    /// derive from it.
    /// </summary>
    interface IFriendshipView : IOffsettableView, IInteractableView
    {
        event Action<FriendshipFilter> FilterButtonClicked;
        event Action<bool> InstructionButtonClicked;
        event Action<string> MessageInputSubmit;
        event Action<string> SearchInputSubmit;
        event Action<UserInfo, FriendshipAction> UserClicked;

        void AddLastChatMessage();
        void ClearMessageInput();
        void ClearUsersList();
        
        void DisableActionButtons(UserInfo selectedUser);

        void SelectInput();

        void SelectUser(UserInfo selectedUser, bool chatEnabled);

        void SetInputLengthRestrictions(int maxMessageLength, int maxPlayerNameLength);

        /// <summary>
        /// initializeUsersList and chatEnabled have no defaults, so every caller must state both.
        /// </summary>
        void SetModel(
            IFriendshipItemsListViewModel itemsListViewModel,
            IFriendshipChatListViewModel chatListViewModel,
            bool initializeUsersList,
            bool chatEnabled
        );

        void ShowUserNotification(long userId);
    }
}
