/*
 * Holds the current singleplayer player. Reading Player before it has been assigned throws
 * ArgumentNullException, and Release returns the player for release.
 */
using System;
using System.Collections.Generic;
using Uniject.Interface;

namespace Planet.Model.Singleplayer.Entity.Player {
	public class SingleplayerPlayerHolder : ISingleplayerPlayerHolder{
		private ISingleplayerPlayer _player;
		
		public ISingleplayerPlayer Player { 
			get {
				if (_player == null) throw new ArgumentNullException(nameof(_player));
				return _player;
			} 
			set { _player = value; }
		}

		public IList<IReleasable> Release() {
			return new List<IReleasable>{_player};
		}
	}
}
