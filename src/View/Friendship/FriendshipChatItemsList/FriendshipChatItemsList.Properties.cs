/*
 * Holds the chat list's injected label and instruction buttons, the event raised by those buttons,
 * and the default skip count.
 */
namespace Planet.View.Friendship.FriendshipChatItemsList
{
    using System;
    using FriendshipChatItem;
    using Game.Windows.ListWindows.ItemsList;
    using Tools;
	using Tools.NGUIExtensions;
    using Uniject.Impl;
    using UnityEngine;

    partial class FriendshipChatItemsList
    {
		#region IFriendshipChatItemsList

		[Specify("Instructions/CrossButton")] private UIButtonAdv _crossButton;

        [Specify("Label")] private UILabel _label;

        [Specify("Instructions/MarkButton")] private UIButtonAdv _markButton;

        public event Action<bool> InstructionButtonClicked;

		#endregion

		#region ABaseItemsList

		protected override int DefaultSkipCount
		{
			// One per started block of 25 messages: 60 items give ceil(2.4) = 3, and an empty list
			// gives 0.
			get { return MathU.CeilToInt(Model.Items.Count / 25f); }
		}
		#endregion
	}
}
