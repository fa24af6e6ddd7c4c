/*
 * Controls one friend row. Initialize resets state and fills the icon, online dot and status
 * sprite from UserInfo. Select shows the action buttons that fit the friendship status when the
 * row is selected. Once DisableActionButtons sets ActionPerformed, Select leaves the buttons off
 * until the next Initialize. SetAnchors rebuilds the label and icon layout from the default
 * anchors to fill space freed by hidden buttons and sprites.
 */
namespace Planet.View.FriendshipListItem.Friendship
{
    using System;
    using Model.View.Friendship;
    using Enums;
    using Game.Shared.ListItem;
    using Uniject;
    using Tools;
    using Tools.NGUIExtensions;

    partial class FriendshipListItem
    {
		#region IFriendshipListItem

		public void DisableActionButtons()
		{
			ActionPerformed = true;
			_cancelFriendship.Enabled = false;
			_teleport.Enabled = false;
			_approveFriendship.Enabled = false;
		}

		public void Select(bool state)
		{
			// Repeated calls with the current state return early, so buttons are rebuilt only on
			// an actual change.
			if (Button.IsSelected == state) return;
			Button.SetSelectedState(state);

			if (ActionPerformed) return;
			DisableAllButtons();

			if (state)
			{
				// Approved offers cancel and teleport and clears IsApproveStarted. Pending offers
				// cancel and approve unless an approval was already started. None offers only
				// approve, which acts as a request.
				switch (GetValue<UserInfo>().Status)
				{
					case FriendshipStatus.Approved:
						_cancelFriendship.Enabled = true;
						_teleport.Enabled = true;
						GetValue<UserInfo>().IsApproveStarted = false;
						break;
					case FriendshipStatus.Pending:
						if (!GetValue<UserInfo>().IsApproveStarted)
						{
							_cancelFriendship.Enabled = true;
							_approveFriendship.Enabled = true;
						}
						break;
					case FriendshipStatus.None:
						_approveFriendship.Enabled = true;
						break;
					default:
						throw new ArgumentOutOfRangeException();

				}
			}
			SetAnchors();
		}

		public void ShowNotification()
		{
			_notification.enabled = true;
		}

		#endregion

		#region IIconListItem

		public override void Initialize(ITransform parent, string name, string text, object value,
			Enums.View.FontType fontType, UIScrollView uiScrollView,
			int itemsWidth = int.MinValue)
		{
			ActionPerformed = false;
			base.Initialize(parent, name, text, value, fontType, uiScrollView, itemsWidth);
			// Deselects the row in case it was left selected, before the buttons are cleared.
			Select(false);

			DisableAllButtons();
			var userInfo = value as UserInfo;
			// Without a UserInfo, the error is logged and the layout is left as it is.
			if (userInfo == null)
			{
				SLogger.LogError(SLogger.LogComponents.Friendship, "value as FriendInfo == null");
				return;
			}

			// An Id of -1 gets no icon, status sprites or buttons, so SetAnchors centers its label
			// across the background.
			if (userInfo.Id == -1)
			{
				Icon.enabled = false;
				_onlineStatus.enabled = _status.enabled = false;
				_approveFriendship.Enabled = _teleport.Enabled = _cancelFriendship.Enabled = false;
			}
			else
			{
				Icon.enabled = true;
				IsOnline = userInfo.IsOnline;
				_onlineStatus.enabled = (userInfo.Status == FriendshipStatus.Approved);
				_status.enabled = !(userInfo.Status == FriendshipStatus.None);
				if (_status.enabled)
				{
					_status.spriteName = userInfo.Status == FriendshipStatus.Approved ? "Friendship/Buddy" : "Friendship/QuestionMark";
					_status.color = userInfo.Status == FriendshipStatus.Approved ? _buddyColor : _pendingColor;
				}
			}
			SetAnchors();
		}

		#endregion

		#region AListItem

		public override void OnPutToPool()
		{
			base.OnPutToPool();
			// Drops all subscribers so a pooled row does not keep calling handlers from its
			// earlier use.
			Clicked = null;
		}

		protected override void OnClicked(IListItem item)
		{
			OnClicked(this, FriendshipAction.Select);
		}

		#endregion

		#region ListItem

		private void DisableAllButtons()
		{
			ActionPerformed = false;
			_cancelFriendship.Enabled = false;
			_teleport.Enabled = false;
			_approveFriendship.Enabled = false;
			_notification.enabled = false;
		}

		private void OnClicked(IFriendshipListItem userInfo, FriendshipAction action)
		{
			Action<IFriendshipListItem, FriendshipAction> clicked = Clicked;
			if (clicked != null) clicked(userInfo, action);
		}

		private void SetAnchors()
		{
			var labelAnchors = new AnchorAdvanced(_labelDefaultAnchors);
			// With cancel hidden, the label stretches to the approve button's left edge or, if
			// there is no approve button, to the background's right edge. With cancel shown, the
			// default right anchor is kept.
			if (!_cancelFriendship.Enabled)
			{
				if (_approveFriendship.Enabled)
				{
					labelAnchors.Right = _approveFriendship.transform;
					labelAnchors.RightRelative = 0f;
				}
				else
				{
					labelAnchors.Right = Background.cachedTransform;
					labelAnchors.RightRelative = 1f;
				}
			}

			if (Icon.enabled)
			{
				labelAnchors.Left = Icon.cachedTransform;
				labelAnchors.LeftRelative = 1;
				Label.alignment = NGUIText.Alignment.Left;
			}
			else
			{
				labelAnchors.Left = Background.cachedTransform;
				labelAnchors.LeftRelative = 0f;
				Label.alignment = NGUIText.Alignment.Center;
			}
			Label.SetAnchorAdvanced(labelAnchors);

			if (Icon.enabled)
			{
				var iconAnchors = new AnchorAdvanced(_iconDefaultAnchors);
				if (!_status.enabled)
				{
					// With both status sprites hidden, both icon edges anchor to the background's
					// left edge. With only the online dot shown, the icon's left edge follows that
					// dot.
					if (!_onlineStatus.enabled)
					{
						iconAnchors.Left = iconAnchors.Right = Background.cachedTransform;
						iconAnchors.LeftRelative = iconAnchors.RightRelative = 0f;
					}
					else
					{
						iconAnchors.Left = _onlineStatus.cachedTransform;
					}
				}
				Icon.SetAnchorAdvanced(iconAnchors);
			}

			Label.UpdateAnchors();
		}
        #endregion
    }
}
