/*
 * Friendship features addressed by user id: requests, replies, cancellations, chat and nickname
 * search, with events carrying pUserInfo or a map of UserInfo by id. It holds all known users, a
 * selected user, the last chatted user, per-user chat history with unread state, and limits on
 * message and name length.
 */
namespace Planet.Service.Friendship
{
    using System;
    using System.Collections.Generic;
    using Planet.Enums;
    using Planet.Model.View.Friendship;
    using protocol;

    public interface IFriendshipService
    {
        event Action<FriendshipAction> ActionFailed;

        event Action<long, string, bool> Chatted;

        event Action<Dictionary<long, UserInfo>> FindUserSucceeded;

        event Action FriendListUpdated;

        event Action<pUserInfo> FriendshipCancelled;

        event Action<pUserInfo, bool> FriendshipReplied;

        event Action<pUserInfo> FriendshipRequested;

        event Action<pUserInfo, bool> FriendUpdated;

        Dictionary<long, UserInfo> AllUsers { get; }

        bool HasAnyUnreadMessages { get; }

        bool HistoryExists { get; }

        bool IsInBattle { get; set; }

        long LastChattedUser { get; }

        int MaxMessageLength { get; }

        int MaxPlayerNameLength { get; }

        long SelectedUserId { get; set; }

        void CancelFriendship(long userId);

        void DeleteHistory();

        void FriendChat(long userId, string message);

        void FriendshipReply(long userId, bool isAccepted);

        void FriendshipRequest(long userId);

        /// <summary>
        /// markAsRead defaults to false; HasUnreadMessages and HasAnyUnreadMessages report the
        /// unread state per user and overall.
        /// </summary>
        List<ChatMessage> GetChatHistory(long userId, bool markAsRead = false);

        FriendshipStatus GetFriendshipStatus(long userId);

        bool HasUnreadMessages(long userId);
        
        void SearchFriend(string nickname);
    }
}
