/*
 * Keeps at most one HUD item per MiscStatsType, taken from a pooled factory, lays the items out in
 * a row, and refreshes them on every tick of the tools service's time controller. Add and Remove
 * change the set and then lay out the row again. Release stops the tick subscription and hands the
 * factory back inside the releasable list.
 */
using System.Collections.Generic;
using Planet.Enums.View;
using Planet.Service.Tools;
using Planet.Tools.Extensions;
using Planet.View.Factory;
using Planet.View.Game.MiscStats;
using Planet.View.Shared.MiscStatsItem;
using Uniject.Interface;

namespace Planet.Controller.Game.HUD.MicsStats
{
	internal class MiscStatsController : WidgetController, IMiscStatsController
	{
		private readonly IToolsService _toolsService;
		/// <summary>
		/// Keyed by type, so each type has at most one item; the initial capacity is 1.
		/// </summary>
		private readonly Dictionary<MiscStatsType, IMiscStatsItem> _items = new Dictionary<MiscStatsType, IMiscStatsItem>(1);

		private readonly IMiscStatsView _view;
		private IPoolableFactory<IMiscStatsItem> _miscStatsItemFactory;

		public MiscStatsController(IMiscStatsView view, IPoolableFactory<IMiscStatsItem> miscStatsItemFactory, IToolsService toolsService) : base(view)
		{
			_view = view;
			_miscStatsItemFactory = miscStatsItemFactory;
			_toolsService = toolsService;
			_toolsService.TimeController.Tick += TimeControllerOnTick;
		}

		public void Add(MiscStatsType type, long time)
		{
			IMiscStatsItem statsItem;
			// Adding a type that is already present reinitializes the same item instead of
			// creating a second one, so the timer for that type starts again.
			if (_items.ContainsKey(type)) statsItem = _items[type];
			else
			{
				statsItem = _miscStatsItemFactory.Create();
				_items.Add(type, statsItem);
			}

			// The start point is the time controller's current tick count, passed together with
			// the caller's time.
			statsItem.Initialize(_view.ItemsTransform, type, _toolsService.TimeController.Ticks, time);
			Reposition();
		}

		public void Remove(MiscStatsType type)
		{
			// Removing a type that is not present does nothing.
			if (!_items.ContainsKey(type)) return;
			_miscStatsItemFactory.Put(_items[type]);
			_items.Remove(type);
			Reposition();
		}
		
		public override IList<IReleasable> Release()
		{
			_toolsService.TimeController.Tick -= TimeControllerOnTick;
			IList<IReleasable> releasables = base.Release();
			// The factory goes back to the caller and the field is cleared, so Add and Remove must
			// not be called after Release.
			releasables.Add(_miscStatsItemFactory);
			_miscStatsItemFactory = null;
			return releasables;
		}
		
		private void TimeControllerOnTick()
		{
			UpdateStats();
		}

		private void Reposition()
		{
			IMiscStatsItem parent = null;
			foreach (IMiscStatsItem item in _items.Values)
			{
				// The first item gets a null parent and each later item is placed to the left of
				// the previous one with a gap of 2. For example, with items A, B and C, A is
				// anchored to nothing, B sits left of A and C sits left of B.
				item.SetAfter(SetAfterDirection.Left, parent, 2f);
				parent = item;
			}
		}

		private void UpdateStats()
		{
			foreach (IMiscStatsItem item in _items.Values) item.Update(_toolsService.TimeController.Ticks);
		}
	}
}
