/*
 * Sets up chat message rows. The boolean value picks the background tint, the label width is
 * fitted to the row, and an extra gap is added wherever consecutive messages switch between the
 * two boolean values.
 */
namespace Planet.View.Friendship.FriendshipChatItem
{
    using System;
    using Game.Shared;
    using Game.Shared.ListItem;
    using Tools;
    using Tools.NGUIExtensions;
    using Uniject;
    using UnityEngine;

    partial class FriendshipChatItem
    {
		#region IListItem

		public override void Initialize(ITransform parent, string name, string text, object value, Enums.View.FontType fontType, UIScrollView uiScrollView,
	int itemsWidth = int.MinValue)
		{
			// The value is unboxed to bool, so it must be a boxed bool. Offset is cleared here
			// because GetVerticalOffset only ever sets it to the margin and never back to zero.
			Background.GetComponent<UISprite>().color = (bool) value ? new Color(0.49019608f, 0.6392157f, 0.7882353f) : new Color(0.8039216f, 0.8509804f, 0.88235295f);
			Offset = 0;
			base.Initialize(parent, name, text, value, fontType, uiScrollView, itemsWidth);
		}

		public override void SetWidth(int itemsWidth)
		{
			// Example: itemsWidth 400 with background anchors of -10 and 10 leaves 380, and the
			// label gets 342.
			itemsWidth -= (Math.Abs(Background.leftAnchor.absolute) + Background.rightAnchor.absolute);
			Label.width = (int)(itemsWidth * 0.9f);
		}

        protected override int GetVerticalOffset(IListItem lastItem)
        {
            var verticalOffset = base.GetVerticalOffset(lastItem);
			var currentValue = GetValue<bool>();
            if (lastItem != null && currentValue != lastItem.GetValue<bool>())
            {
				Offset = Tools.SmallMargin;
                verticalOffset += Offset;
            }
            return verticalOffset;
        }
		#endregion
	}
}
