/*
 * List-window model for a chat with one user, filled by Initialize from a message history together
 * with that user's friendship status, which may be null.
 */
namespace Planet.Model.View.Friendship
{
    using System.Collections.Generic;
    using Planet.Enums;
    using Planet.Model.View.Game.Windows.ListWindows;

    public interface IFriendshipChatListViewModel : IListWindowViewModel
    {
        FriendshipStatus? SelectedUserStatus { get; }

        void Initialize(List<ChatMessage> chatHistory, FriendshipStatus? friendshipStatus);
    }
}
