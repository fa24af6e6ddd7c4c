/*
 * Keeps one pooled nickname view for each enemy it tracks. UpdateTargets creates views for new
 * live targets and returns to the pool any view whose target is missing from the new list. On
 * every Unity Update, each active view updates its position and color. Release unsubscribes from
 * Update and returns all views to the pool.
 */
using System.Collections.Generic;
using System.Linq;
using Planet.View.Entity;
using Planet.View.Factory;
using Planet.View.Game.HUD.Nickname;
using Uniject.Impl;
using Uniject.Interface;

namespace Planet.Controller.Game.HUD.Nickname
{
	public class NicknameController : INicknameController
	{
		private readonly IUnityEventService _eventService;
		private readonly IPoolableFactory<INicknameView> _nicknameViewFactory;

		private readonly List<IEnemyView> _targetsList = new List<IEnemyView>();

		public NicknameController(IPoolableFactory<INicknameView> nicknameViewFactory, IUnityEventService eventService)
		{
			_nicknameViewFactory = nicknameViewFactory;
			_eventService = eventService;
			_eventService.Update += EventServiceOnUpdate;
		}

		public void UpdateTargets(List<IEnemyView> targets)
		{
			for (var i = 0; i < targets.Count; i++)
			{
				IEnemyView t = targets[i];
				// Targets that are already tracked, null, or destroyed get no new view.
				if (_targetsList.Contains(t) || t == null || t.IsDestroyed) continue;
				INicknameView nickname = _nicknameViewFactory.Create();
				nickname.Initialize(t);
				_targetsList.Add(t);
			}

			// Views to drop are collected first and returned in a second loop, so the factory is
			// not changed while it is being enumerated.
			var rem = new List<INicknameView>();
			foreach (INicknameView nickname in _nicknameViewFactory.ToList())
			{
				// A view stays only while its target is in the new list. A target that is still
				// listed but has since been destroyed keeps its view.
				if (targets.Contains(nickname.Target)) continue;
				rem.Add(nickname);
			}

			foreach (INicknameView nickname in rem)
			{
				_nicknameViewFactory.Put(nickname);
				_targetsList.Remove(nickname.Target);
			}
		}

		public IList<IReleasable> Release()
		{
			_eventService.Update -= EventServiceOnUpdate;
			_targetsList.Clear();
			_nicknameViewFactory.PutAll();
			return new List<IReleasable> {_nicknameViewFactory};
		}

		private void EventServiceOnUpdate()
		{
			foreach (INicknameView nickname in _nicknameViewFactory) nickname.UpdatePositionAndColor();
		}
	}
}
