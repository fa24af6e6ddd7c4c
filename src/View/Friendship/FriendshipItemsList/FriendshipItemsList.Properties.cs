/*
 * Declares the friends list's injected label and spinner, the user-id-to-row map, and the Clicked
 * event that carries a user and the requested friendship action.
 */
namespace Planet.View.Friendship.FriendshipItemsList
{
    using System;
    using System.Collections.Generic;
    using Enums;
    using Planet.View.FriendshipListItem.Friendship;
    using Model.View.Friendship;
    using Game.Windows.ListWindows.ItemsList;
    using Tools.NGUIExtensions;
    using Shared.SpinnerView;
    using Uniject.Impl;

    internal partial class FriendshipItemsList
    {
		#region IFriendshipItemsList

		[Specify("Label")] private UILabel _label;
        [Specify("Spinner")] private ISpinner _spinner;
        /// <summary>
        /// Rebuilt rather than edited in place when rows are trimmed from either end.
        /// </summary>
        private Dictionary<long, IFriendshipListItem> _items = new Dictionary<long, IFriendshipListItem>();

		public event Action<UserInfo, FriendshipAction> Clicked;

		#endregion
    }
}
