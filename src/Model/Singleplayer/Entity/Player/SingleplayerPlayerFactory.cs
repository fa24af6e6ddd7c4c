/*
 * Builds the singleplayer player for a game type through the Ninject kernel: creative games get
 * the creative player and every other type gets the survival one. The result is stored in the
 * shared holder before it is returned, and Release hands that holder on for release.
 */
using Ninject;
using Planet.Enums;
using System.Collections.Generic;
using Uniject.Interface;

namespace Planet.Model.Singleplayer.Entity.Player {
	public class SingleplayerPlayerFactory : ISingleplayerPlayerFactory{
		private readonly IKernel _kernel;
		private readonly ISingleplayerPlayerHolder _singleplayerPlayerHolder;

		public SingleplayerPlayerFactory(IKernel kernel, ISingleplayerPlayerHolder singleplayerPlayerHolder) {
			_kernel = kernel;
			_singleplayerPlayerHolder = singleplayerPlayerHolder;
		}

		public ISingleplayerPlayer CreatePlayer(GameType type) {
			_singleplayerPlayerHolder.Player = type == GameType.SingleplayerCreative ? _kernel.Get<ICreativeSingleplayerPlayer>() : (ISingleplayerPlayer) _kernel.Get<ISurvivalSingleplayerPlayer>();
			return _singleplayerPlayerHolder.Player;
		}

		public IList<IReleasable> Release() {
			return new List<IReleasable>{_singleplayerPlayerHolder};
		}
	}
}
