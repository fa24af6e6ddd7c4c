/*
 * Manages the friends list view and keeps _items, a map from user id to row, aligned with the rows
 * the base list creates and releases, so rows can be looked up, selected, centered or flagged by
 * user id. Clear empties everything and starts the spinner. Initialize fills the list, stops the
 * spinner and shows an empty-state message when there are no items.
 */
namespace Planet.View.Friendship.FriendshipItemsList
{
    using System;
    using System.Linq;
    using Enums;
    using Planet.View.FriendshipListItem.Friendship;
    using Model.View.Friendship;
    using Game.Shared.ListItem;
    using Tools;
    using Tools.NGUIExtensions;
    using Tools.Pool;

    internal partial class FriendshipItemsList
	{
		#region IFriendshipItemsList

		public void Clear()
		{
			PutAll();
			_spinner.Start();
			_label.text = null;
		}

		public IFriendshipListItem GetItemByUserId(long userId)
		{
		    // Returns null for an unknown id, which ShowUserNotification treats as a no-op.
		    return _items.ContainsKey(userId) ? _items[userId] : null;
		}

        public void SelectUser(long userId)
		{
            foreach (var item in _items)
            {
                var isSelected = item.Key == userId;
                item.Value.Select(isSelected);
                if (!isSelected) continue;
                // Only the matching row is selected and every other row is deselected. The match
                // is centered only if its position lies outside the visible panel.
                if (!ScrollView.panel.IsVisible(item.Value.Obj.Transform.Position))
                    ScrollView.Center(item.Value.Widget);
            }
		}

        public void ShowUserNotification(long userId)
        {
            var item = GetItemByUserId(userId);
            item?.ShowNotification();
        }

        public override void Initialize(IFriendshipItemsListViewModel itemsListViewModel, bool resetPosition = true)
		{
			base.Initialize(itemsListViewModel, resetPosition);
			if (itemsListViewModel.Items.Count == 0)
			{
				_label.text = (itemsListViewModel.Filter.HasFlag(FriendshipFilter.Search)
				    ? LangResources.Friendship.UsersNotFound : LangResources.Common.EmptyHere);
			}
			else
			{
				_label.text = string.Empty;
			}
			_spinner.Stop();
		}

		#endregion

		#region ABaseItemsList

		public override void PutAll()
		{
			_items.Clear();
			base.PutAll();
		}

		protected override IFriendshipListItem CreateItem(Couple<string, object> item, bool putToTop)
		{
			var newItem = base.CreateItem(item, putToTop);
            // The value must be a UserInfo; adding a second row with the same Id makes
            // Dictionary.Add throw.
            _items.Add(((UserInfo)item.Second).Id, newItem);
			return newItem;
		}

		protected override void PutFirst(int count)
        {
            // Removes the first count entries in dictionary enumeration order before the base
            // releases its rows.
            _items = _items.Skip(count).ToDictionary(t => t.Key, t => t.Value);
            base.PutFirst(count);
        }

		protected override void PutLast(int count)
        {
            _items = _items.Take(_items.Count - count).ToDictionary(t => t.Key, t => t.Value);
            base.PutLast(count);
        }

		protected override void SubscribeListItem(IFriendshipListItem listItem)
		{
			listItem.Clicked += ListItemOnClicked;
		}

		private void OnClicked(UserInfo userInfo, FriendshipAction friendshipAction)
		{
			Action<UserInfo, FriendshipAction> handler = Clicked;
			if (handler != null) handler(userInfo, friendshipAction);
		}

        #endregion
    }
}
