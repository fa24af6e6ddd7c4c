/*
 * Declares the friend row's action state, injected buttons and status sprites, and the Clicked
 * event carrying the row and the requested action.
 */
namespace Planet.View.FriendshipListItem.Friendship
{
    using System;
    using Model.View.Friendship;
    using Enums;
    using Game.Shared.ListItem;
    using Tools.NGUIExtensions;
    using Uniject.Impl;
    using UnityEngine;

    partial class FriendshipListItem
    {
		#region IFriendshipListItem

		public bool ActionPerformed { get; private set; }

		public bool IsOnline
		{
			// Online state is kept only in the dot's color: green means online, gray offline, and
			// any other color reads as offline.
			get { return _onlineStatus.color == Color.green; }
			set { _onlineStatus.color = value ? Color.green : Color.gray; }
		}

		[Specify("ApproveFriendship")] private UIButtonAdv _approveFriendship;

		[Specify("CancelFriendship")] private UIButtonAdv _cancelFriendship;

		[Specify("Notification")] private UISprite _notification;

		[Specify("OnlineStatus")] private UISprite _onlineStatus;

		[Specify("Status")] private UISprite _status;

		[Specify("Teleport")] private UIButtonAdv _teleport;

		public event Action<IFriendshipListItem, FriendshipAction> Clicked;

		#endregion
    }
}
