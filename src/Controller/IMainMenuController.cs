/*
 * Declares the main menu window's contract: events report escape, Facebook login, logout, gender
 * and age, being shown and an update needed for a mode, while the methods start play, join maps
 * and open the nickname input.
 */
using System;
using System.Collections.Generic;
using Planet.Enums;
using Planet.Model.View.Friendship;
using Planet.Model.View.GameConfiguration;
using protocol;

namespace Planet.Controller
{
    /// <summary>
    /// Main menu: starts the game modes and raises the account actions chosen in it.
    /// </summary>
    public interface IMainMenuController : IInteractableViewController
    {
        event Action EscapePressed;
        event Action FBLoginPressed;
        event Action<Gender, int> GenderAndAgeSpecified;
        event Action<bool> LogoutPressed;
        event Action Shown;
        event Action<GameConfigurationMode> UpdateNeeded;

        string AuthNickname { get; }
        /// <summary>
        /// AuthPassword can be set from outside; AuthNickname is read-only.
        /// </summary>
        string AuthPassword { get; set; }

        void CloseToChangeServer();
        void ForceJoinMap(pPlayer player, List<pChunkPosition> pChunkPositions, long tick, pRoom room);
        void Play(GameConfigurationMode mode, bool skipUpdateCheck = false, UserInfo userInfo = null);
        void PlaySelectedMode();
        void ShowNicknameInputWindow();
        void ShowViewForcibly();
    }
}
