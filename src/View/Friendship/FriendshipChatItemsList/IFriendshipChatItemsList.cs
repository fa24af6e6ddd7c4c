/*
 * Chat items list over friendship chat items and their view model. It adds an instruction-button
 * event carrying a bool, appending of the last message and disabling of instructions.
 */
using System;
using Planet.Model.View.Friendship;
using Planet.View.Friendship.FriendshipChatItem;
using Planet.View.Game.Windows.ListWindows.ItemsList;
using Uniject;

namespace Planet.View.Friendship.FriendshipChatItemsList
{
    public interface IFriendshipChatItemsList : IItemsList<IFriendshipChatItem, IFriendshipChatListViewModel>
    {
        event Action<bool> InstructionButtonClicked;

        void AddLastChatMessage();
        
        void DisableInstructions();

        /// <summary>
        /// Through this interface, resetPosition is true and chatEnabled is false unless passed.
        /// </summary>
        void Initialize(IFriendshipChatListViewModel viewModel, bool resetPosition = true, bool chatEnabled = false);
    }
}
