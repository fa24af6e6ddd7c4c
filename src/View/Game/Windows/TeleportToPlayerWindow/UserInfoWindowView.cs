/*
 * Fills a three-button dialog about another player from the player's name, friendship status and
 * mute state. SetParameters stores the body text first, because UpdateFriendshipStatus reuses it
 * each time it rebuilds the dialog's title and button texts. UpdateFriendshipStatus can also be
 * called alone later, when the status changes while the window is open. The mute button flips a
 * local flag, relabels itself, and then raises MuteButtonClicked with the new state.
 */
using System;
using System.Collections.Generic;
using Planet.Enums;
using Planet.Model.Map.Item;
using Planet.Model.Network.Multiplayer;
using Planet.Service.Localization;
using Planet.Tools.NGUIExtensions;
using Planet.View.Shared.Windows.ThreeButtonDialogWindow;
using Planet.View.UIRootInheritor;
using Uniject;
using Uniject.Impl;
using UnityEngine;

namespace Planet.View.Game.Windows.TeleportToPlayerWindow
{
    /// <summary>
    /// Window about another player: the name, a line about the friendship and a mute switch. The
    /// buttons follow the friendship: the positive one teleports to the player, or declines a
    /// pending request; the neutral one asks for friendship, accepts a pending request, or just
    /// closes for a friend.
    /// </summary>
    public class UserInfoWindowView : ThreeButtonsDialogWindowView, IUserInfoWindowView
    {
        [Specify("NameLabel")]
        private UILabel _nameLabel;

        [Specify("MuteButton")]
        private UIButtonAdv _muteButton;

        /// <summary>
        /// Kept so that a later UpdateFriendshipStatus call, made on its own after a status change,
        /// rebuilds the dialog with the same body text.
        /// </summary>
        private string _labelText;
        private bool _isMuted;

        public UserInfoWindowView([Resource("Prefabs/View/Game/Windows/UserInfoWindow", ScenePath = "UI Root/ModalWindowsPanel")] TestableGameObject obj,
            IUIRootInheritor inheritor, ILocalizationService localizationService)
            : base(obj, inheritor, localizationService)
        {
            _muteButton.Clicked += MuteButtonOnClicked;
        }

        public event Action<bool> MuteButtonClicked;

        public void SetParameters(string playerName, FriendshipStatus friendshipStatus, string nameLabelText, string labelText, bool isMuted)
        {
            // This must be stored before UpdateFriendshipStatus runs below, because that method
            // reads it; otherwise the dialog would show the previous call's text, or null on the
            // first call.
            _labelText = labelText;
            // For example, nameLabelText "Name:" and playerName "Hero42" give "Name: Hero42".
            _nameLabel.text = string.Format("{0} {1}", nameLabelText, playerName);
            SetMuted(isMuted);
            UpdateFriendshipStatus(friendshipStatus);
        }

        /// <summary>
        /// This window shows no preview of the player, so only the name and friendship are used.
        /// </summary>
        public virtual void SetParameters(EnemyInfo enemy, Dictionary<ArmorType, ItemStack> armors, Texture skinTexture,
            string nameLabelText, string labelText, bool isMuted)
        {
            SetParameters(enemy.Name, enemy.FriendshipStatus, nameLabelText, labelText, isMuted);
        }

        public void UpdateFriendshipStatus(FriendshipStatus friendshipStatus)
        {
            string positiveButton;
            string neutralButton;
            switch (friendshipStatus)
            {
                case FriendshipStatus.Approved:
                    positiveButton = LangResources.Common.Teleport;
                    neutralButton = LangResources.Windows.Ok;
                    break;
                case FriendshipStatus.Pending:
                    positiveButton = LangResources.Friendship.Reject;
                    neutralButton = LangResources.Friendship.Approve;
                    break;
                // This covers every status other than Approved or Pending.
                default:
                    positiveButton = LangResources.Common.Teleport;
                    neutralButton = LangResources.Friendship.AddToFriends;
                    break;
            }
            // The configuration with a neutral button is set before the texts are filled. The
            // negative button reads Cancel whatever the status.
            SetConfiguration(Configuration.NeutralButton);
            SetParameters(LangResources.Friendship.UserInfoWindowName, _labelText, positiveButton, LangResources.Windows.Cancel,
                neutralButton);
        }

        private void SetMuted(bool isMuted)
        {
            _isMuted = isMuted;
            _muteButton.Label.text = isMuted ? LangResources.Friendship.Unmute : LangResources.Friendship.Mute;
        }

        private void MuteButtonOnClicked()
        {
            // The flag flips before the event is raised, so handlers receive the new state: true
            // right after muting.
            SetMuted(!_isMuted);
            var handler = MuteButtonClicked;
            if (handler != null) handler(_isMuted);
        }
    }
}
