/*
 * A user info dialog shown either from an id and name or from an enemy info. Closed returns the
 * button, id, name and show source.
 */
using System;
using Planet.Controller.Shared.Windows.DialogWindow;
using Planet.Enums;
using Planet.Enums.View;
using Planet.Model.Network.Multiplayer;

namespace Planet.Controller.Game.Windows.UserInfoWindow
{
    public interface IUserInfoWindowController : IDialogWindowController
    {
        event Action<WindowButtonType, long, string, UserInfoShowSource> Closed;

        void Show(long playerId, string playerName, UserInfoShowSource showSource);
        void Show(EnemyInfo enemy, UserInfoShowSource showSource);
    }
}
