/*
 * Builds the window's player list. Reset puts the local player first, then nearby enemies from the
 * shared dictionary, then stored far enemies, and Items turns that list into caption/value pairs
 * on first read. InitializeModel supplies the local entry, and UpdateModel feeds the far enemies.
 */
using System.Collections.Generic;
using System.Linq;
using Planet.Enums;
using Planet.Model.Network.Multiplayer;
using Planet.Tools;
using Planet.View.Entity;

namespace Planet.Model.View.Game.Windows.ListWindows.PlayersListWindow
{
	public class PlayersListWindowViewModel : IPlayersListWindowViewModel
	{
		#region Fields

		/// <summary>
		/// Cache for Items; Reset sets it to null to force a rebuild.
		/// </summary>
		private List<Couple<string, object>> _list;
		private long _playerId;
		private string _playerName;
		private List<EnemyInfo> _playersList;
		private long _skin;

		private readonly Dictionary<long, IEnemyView> _enemies;
		private readonly List<EnemyInfo> _farEnemies = new List<EnemyInfo>();

		#endregion Fields


		#region Properties

		public List<Couple<string, object>> Items {
			get {
				if (_list != null) {
					return _list;
				}
				_list = new List<Couple<string, object>>();
				if (_playersList == null) {
					return _list;
				}
				for (int i = 0; i < _playersList.Count; i++) {
					// Approved friends get a different color tag before their name; each pair's
					// value is the EnemyInfo itself.
					string color = _playersList[i].FriendshipStatus == FriendshipStatus.Approved
						? "[009900]"
						: "[000000]";
					_list.Add(new Couple<string, object>(color + _playersList[i].Name, _playersList[i]));
				}
				return _list;
			}
		}

		#endregion Properties


		public PlayersListWindowViewModel(Dictionary<long, IEnemyView> enemies)
		{
			_enemies = enemies;
		}

		#region Methods

		public bool IsValid(object value)
		{
			EnemyInfo enemy = value as EnemyInfo;
			// Rejects the local player's own entry and anything that is not an EnemyInfo.
			return enemy != null && enemy.Id != _playerId;
		}

		public void Reset()
		{
			_list = null;
			_playersList = new List<EnemyInfo> {
				new EnemyInfo {
					Id = _playerId,
					Name = string.Format("{0} ({1})", _playerName, LangResources.Common.You),
					SkinId = _skin
				}
			};
			List<KeyValuePair<long, IEnemyView>> enemiesList =
				_enemies.OrderBy(f => !f.Value.Enemy.IsFriend).ThenBy(n => n.Value.Enemy.Name).ToList();
			for (int i = 0; i < enemiesList.Count; i++) {
				_playersList.Add(enemiesList[i].Value.Enemy.Info);
			}

			for (int j = 0; j < _farEnemies.Count; j++) {
				// Skips far enemies whose id is already listed, so a player who is both near and
				// far appears once.
				if (_playersList.All(enemy => enemy.Id != _farEnemies[j].Id)) {
					_playersList.Add(_farEnemies[j]);
				}
			}
		}

		/// <summary>
		/// Initialize model values.
		/// </summary>
		public void InitializeModel(long playerId, string playerName, long skin)
		{
			_playerId = playerId;
			_playerName = playerName;
			_skin = skin;
		}

		public void UpdateModel(List<EnemyInfo> enemyList = null)
		{
			// Null clears the far enemies; otherwise entries are appended, keeping only players
			// absent from the near dictionary.
			if (enemyList == null) {
				_farEnemies.Clear();
				return;
			}
			foreach (EnemyInfo farEnemyInfo in enemyList.OrderBy(n => n.Name))
			{
				if (_enemies.All(enemy => enemy.Value.Enemy.Id != farEnemyInfo.Id))
				{
					_farEnemies.Add(farEnemyInfo);
				}
			}
		}

		#endregion Methods
	}
}
