/*
 * Turns a chat history into list-window rows, each pairing the message text with the IsMine flag.
 * Initialize stores the history and a friendship status and clears the row cache. Items rebuilds
 * the rows from the stored list on the first read after each Reset.
 */
using System.Collections.Generic;
using Planet.Enums;
using Planet.Model.View.Game.Windows.ListWindows;
using Planet.Tools;

namespace Planet.Model.View.Friendship
{
    internal class FriendshipChatListViewModel : IFriendshipChatListViewModel
    {
        private List<Couple<string, object>> _items;

        private List<ChatMessage> _list = new List<ChatMessage>();

        public FriendshipStatus? SelectedUserStatus { get; private set; }

        public List<Couple<string, object>> Items
        {
            get
            {
                if (_items == null)
                {
                    _items = new List<Couple<string, object>>(_list.Count);

                    foreach (var info in _list)
                    {
                        _items.Add(new Couple<string, object>(info.Message, info.IsMine));
                    }
                }

                return _items;
            }
        }

        public void Initialize(List<ChatMessage> chatHistory, FriendshipStatus? friendshipStatus)
        {
            SelectedUserStatus = friendshipStatus;

            // A null history becomes an empty list, so Items can always iterate.
            if (chatHistory == null)
            {
                _list = new List<ChatMessage>();
            }
            else
            {
                // The caller's list is kept by reference, so messages added to it later appear
                // only after Reset.
                _list = chatHistory;
            }

            Reset();
        }

        public bool IsValid(object value)
        {
            return true;
        }

        public void Reset()
        {
            _items = null;
        }
    }
}
