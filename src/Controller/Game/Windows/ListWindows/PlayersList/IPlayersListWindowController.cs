/*
 * A players list window: it raises RequestPlayersList, takes the answer through UpdatePlayers, and
 * closes with a button type and an enemy info.
 */
using System;
using System.Collections.Generic;
using Planet.Enums.View;
using Planet.Model.Network.Multiplayer;

namespace Planet.Controller.Game.Windows.ListWindows.PlayersList
{
    public interface IPlayersListWindowController : IInteractableViewController
    {
        event Action RequestPlayersList;
        event Action<WindowButtonType, EnemyInfo> Closed;
        void Show();
        void UpdatePlayers(List<EnemyInfo> enemyList);
    }
}
