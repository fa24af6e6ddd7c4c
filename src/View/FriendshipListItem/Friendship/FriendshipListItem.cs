/*
 * Declares the friend row and turns its three action buttons into friendship actions based on the
 * current UserInfo status, raising them through Clicked. The constructor subscribes the buttons
 * and captures the label and icon anchors from the prefab, so SetAnchors can rebuild the layout
 * from them each time.
 */
namespace Planet.View.FriendshipListItem.Friendship
{
    using System;
    using UnityEngine;
    using Uniject;
    using Uniject.Impl;
    using Model.View.Friendship;
    using Enums;
    using Game.Shared.ListItem;
    using Game.Shared.ListItem.IconListItem;
    using Tools;
    using Tools.NGUIExtensions;
    using Tools.Pool;

    internal partial class FriendshipListItem : IconListItem, IFriendshipListItem
    {
        #region Fields

        private readonly AnchorAdvanced _labelDefaultAnchors;
        private readonly AnchorAdvanced _iconDefaultAnchors;
        private readonly Color _buddyColor = new Color(0.298f, 0.604f, 0.9686f);
        private readonly Color _pendingColor = Color.yellow;

        #endregion

        #region Private methods

        private void ApproveFriendshipOnClicked()
        {
            FriendshipAction friendshipAction;

            switch (GetValue<UserInfo>().Status)
            {
                case FriendshipStatus.Pending:
                    friendshipAction = FriendshipAction.ApproveFriendship;
                    // Marking approval as started keeps Select from offering approve and cancel
                    // again for this pending user.
                    GetValue<UserInfo>().IsApproveStarted = true;
                    break;
                case FriendshipStatus.None:
                    friendshipAction = FriendshipAction.FriendshipRequest;
                    SetAnchors();
                    break;
                // Approved users have no approve action, so a click from them throws here.
                default:
                    throw new ArgumentOutOfRangeException();
            }
            OnClicked(this, friendshipAction);
        }


        private void CancelFriendshipOnClicked()
        {
            FriendshipAction friendshipAction;
            switch (GetValue<UserInfo>().Status)
            {
                case FriendshipStatus.Approved:
                    friendshipAction = FriendshipAction.CancelFriendship;
                    break;
                case FriendshipStatus.Pending:
                    friendshipAction = FriendshipAction.DenyFriendship;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            OnClicked(this, friendshipAction);
        }

        #endregion

        #region UI events

        private void TeleportFriendshipOnClicked()
        {
            // Only approved friends can be teleported to; any other status logs an error and
            // raises nothing.
            if (GetValue<UserInfo>().Status == FriendshipStatus.Approved)
            {
                OnClicked(this, FriendshipAction.Teleport);
            }
            else
            {
                SLogger.LogError(SLogger.LogComponents.Friendship, "Can't teleport to a non-friend");
            }
        }

        #endregion

        #region C-tor

        public FriendshipListItem([Resource("Prefabs/View/Friendship/FriendshipListItem")] TestableGameObject obj, [Resource("Fonts/TTF/Arial")] Font unityFont, [Resource("Fonts/MolotFont")] UIFont nguiFont) : base(obj, unityFont, nguiFont)
        {
            _cancelFriendship.Clicked += CancelFriendshipOnClicked;
            _teleport.Clicked += TeleportFriendshipOnClicked;
            _approveFriendship.Clicked += ApproveFriendshipOnClicked;
            // Read once at construction and never modified, since SetAnchors copies them into a
            // new AnchorAdvanced on each pass.
            _labelDefaultAnchors = Label.GetAnchorsAdvanced();
            _iconDefaultAnchors = Icon.GetAnchorsAdvanced();
        }

        #endregion
    }
}
