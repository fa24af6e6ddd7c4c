/*
 * Supplies the chat row's injected background widgets and its measured size, derived from the
 * label's printed text plus the background's anchor insets.
 */
namespace Planet.View.Friendship.FriendshipChatItem
{
    using System;
    using Enums.View;
    using Factory.FriendshipChatItemFactory;
    using Game.Shared;
    using Game.Shared.ListItem;
    using Game.Windows.ListWindows.ItemsList;
    using Tools.NGUIExtensions;
    using Uniject.Impl;
    using UnityEngine;
    using Tools.Pool;

    partial class FriendshipChatItem
    {
		#region IIconListItem

		[Specify("Background")]
		protected override UIWidget Background { get; set; }

		[Specify("Background")]
		protected override UIDragScrollView UIDragScrollView { get; set; }

		#endregion

		#region IFriendshipChatItem

		public int Offset { get; private set; }

		#endregion

		#region IListItem

		public override int Height
		{
			// Height grows with the wrapped text: the printed label height plus the top and bottom
			// insets.
			get { return (int)(Label.printedSize.y + Background.topAnchor.absolute + Math.Abs(Background.bottomAnchor.absolute)); }
		}

		public override int Width
		{
			// Adds back the same horizontal insets that SetWidth subtracts, so Width is the label
			// width plus those insets.
			get { return Math.Abs(Background.leftAnchor.absolute) + (Background.rightAnchor.absolute + Label.width); }
		}

		#endregion
    }
}
