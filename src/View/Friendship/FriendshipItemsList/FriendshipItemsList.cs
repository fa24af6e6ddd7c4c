/*
 * Declares the friends list over friendship rows. Each row click is forwarded through Clicked as
 * the row's UserInfo plus the action. The spinner is stopped at construction, so it runs only
 * between Clear and Initialize.
 */
namespace Planet.View.Friendship.FriendshipItemsList
{
    using Enums;
    using Factory.FriendshipListItemFactory;
    using Planet.View.FriendshipListItem.Friendship;
    using Model.View.Friendship;
    using Game.Windows.ListWindows.ItemsList;
    using Shared.SpinnerView;
    using Uniject;

    internal partial class FriendshipItemsList : ItemsList<IFriendshipListItem, IFriendshipItemsListViewModel>, IFriendshipItemsList
    {
        #region  Private methods

        /// <summary>
        /// Rows report only themselves, so the user is read back from the row's value.
        /// </summary>
        private void ListItemOnClicked(IFriendshipListItem friendshipListItem, FriendshipAction friendshipAction)
        {
            OnClicked(friendshipListItem.GetValue<UserInfo>(), friendshipAction);
        }

        #endregion

        #region C-tor

        public FriendshipItemsList(TestableGameObject obj, IFriendshipListItemFactory listItemFactory) : base(obj, listItemFactory)
        {
            _spinner.Stop();
        }

        #endregion
    }
}
