/*
 * Players list window over the players view model, raising events to request the list, report a
 * clicked EnemyInfo and go to friends.
 */
using System;
using Planet.Tools.Pool;
using Planet.View.Shared.Windows.DialogWindow;
using Planet.View.Shared.Windows.MessageWindow;
using Planet.Model.View.Game.Windows.ListWindows.PlayersListWindow;
using Planet.Model.Network.Multiplayer;

namespace Planet.View.Game.Windows.ListWindows.PlayersListWindowView
{
	public interface IPlayersListWindowView : IListWindowView<IPlayersListWindowViewModel>
	{
		event Action RequestPlayersList;

		event Action<EnemyInfo> ItemClicked;

		event Action GoToFriendsClicked;
	}
}
