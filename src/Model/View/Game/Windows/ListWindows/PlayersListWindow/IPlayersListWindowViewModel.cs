/*
 * List-window model for players. InitializeModel takes the local player's id, name and skin, and
 * UpdateModel refreshes the list from an enemy list.
 */
namespace Planet.Model.View.Game.Windows.ListWindows.PlayersListWindow
{
    using System.Collections.Generic;
    using Planet.Model.Network.Multiplayer;

    public interface IPlayersListWindowViewModel : IListWindowViewModel
    {
        void InitializeModel(long playerId, string playerName, long skin);

        /// <summary>
        /// The enemy list defaults to null, so this can be called with no arguments.
        /// </summary>
        void UpdateModel(List<EnemyInfo> enemyList = null);
    }
}
