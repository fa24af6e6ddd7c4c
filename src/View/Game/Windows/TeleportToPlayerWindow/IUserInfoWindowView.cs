/*
 * User info dialog filled by one of two SetParameters overloads. One uses a player name and
 * friendship status; the other uses an EnemyInfo with armor by type and a skin texture. Both take
 * label texts and a mute state. Friendship status can be updated later, and mute toggles are
 * raised with a bool.
 */
using System;
using System.Collections.Generic;
using Planet.Enums;
using Planet.Model.Map.Item;
using Planet.Model.Network.Multiplayer;
using Planet.View.Shared.Windows.DialogWindow;
using Planet.View.Shared.Windows.MessageWindow;
using UnityEngine;

namespace Planet.View.Game.Windows.TeleportToPlayerWindow
{
    public interface IUserInfoWindowView : IDialogWindowView
    {
        void SetParameters(string playerName, FriendshipStatus friendshipStatus, string nameLabelText, string labelText, bool isMuted);
		void SetParameters(EnemyInfo enemy, Dictionary<ArmorType, ItemStack> armors, Texture skinTexture, string nameLabelText, string labelText, bool isMuted);
		void UpdateFriendshipStatus(FriendshipStatus friendshipStatus);

		event Action<bool> MuteButtonClicked;
    }
}
