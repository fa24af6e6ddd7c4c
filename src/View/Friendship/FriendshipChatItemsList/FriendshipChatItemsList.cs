/*
 * Declares the chat list over chat items and its view model, wiring the mark and cross instruction
 * buttons to raise InstructionButtonClicked with true and false respectively.
 */
namespace Planet.View.Friendship.FriendshipChatItemsList
{
    using Enums;
    using Factory.FriendshipChatItemFactory;
    using FriendshipChatItem;
    using Model.View.Friendship;
	using Tools.NGUIExtensions;
    using Uniject;
    using UnityEngine;
    using Game.Windows.ListWindows.ItemsList;
	using Tools.Extensions;

	internal partial class FriendshipChatItemsList : ItemsList<IFriendshipChatItem, IFriendshipChatListViewModel>, IFriendshipChatItemsList
    {
        /// <summary>
        /// Sum of created row heights plus their offsets since the last Initialize or ResetModel.
        /// It is compared with the background height to choose the scroll pivot.
        /// </summary>
        private int _totalHeight;

        #region Private methods

        private void CrossButtonOnClicked()
        {
            OnInstructionButtonClicked(isMarkButton: false);
        }


        private void MarkButtonOnClicked()
        {
            OnInstructionButtonClicked(isMarkButton: true);
        }

        #endregion

        #region C-tor

        public FriendshipChatItemsList(TestableGameObject obj, IFriendshipChatItemFactory listItemFactory) : base(obj, listItemFactory)
        {
            _markButton.Clicked += MarkButtonOnClicked;
            _crossButton.Clicked += CrossButtonOnClicked;
        }

        #endregion
    }
}
