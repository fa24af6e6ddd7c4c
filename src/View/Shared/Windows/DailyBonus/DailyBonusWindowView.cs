/*
 * Modal window that lays out pooled daily bonus cells in a horizontal scroll view and shows the
 * time left until the next bonus. Update chains each cell to the right of the previous one, marks
 * the cell at the progress index as current, shades the cells after it, marks the last cell as
 * final and then scrolls so the current cell sits near the middle. UpdateData only refreshes the
 * countdown label.
 */
using System;
using System.Collections.Generic;
using static Planet.Enums.LangResources;
using Planet.Service.Localization;
using Planet.Tools;
using Planet.Tools.Extensions;
using Planet.Tools.NGUIExtensions;
using Planet.View.UIRootInheritor;
using protocol;
using Uniject;
using Uniject.Impl;
using UnityEngine;

namespace Planet.View.Shared.Windows.DailyBonus
{
	internal class DailyBonusWindowView : ModalView, IDailyBonusWindowView
	{
		[Specify("TimeLeftLabel")]
		private UILabel _timeLeft;

		[Specify("TimeLeftLabel2")]
		private UILabel _timeLeft2;

		[Specify("ListBackground/Items")]
		private UIScrollView _uiScrollView;

		public DailyBonusWindowView(
			[Resource("Prefabs/View/Shared/Windows/DailyBonus/DailyBonusWindow", ScenePath = "UI Root/ModalWindowsPanel")] TestableGameObject obj,
			IUIRootInheritor inheritor,
			ILocalizationService localizationService) : base(obj, inheritor, localizationService)
		{
			// Cells are parented under the scroll view through this transform.
			ItemsTransform = new UnityTransform(_uiScrollView.gameObject);
		}

		public ITransform ItemsTransform { get; private set; }

		/// <summary>
		/// Назначение ежедневного бонуса
		/// </summary>
		/// <param name="list">Список ежедневных бонусов</param>
		/// <param name="accountBonusTime">Время бонуса</param>
		/// <param name="accountRegularBonusProgress">Прогресс ежедневных бонусов</param>
		public void Update(List<IDailyBonusItem> list, DateTime accountBonusTime, int accountRegularBonusProgress)
		{
			IDailyBonusItem previous = null;
			IDailyBonusItem activeElement = null;
			// Cells before the current one stay unshaded; shade becomes true at the current cell
			// and applies from the next one on.
			var shade = false;
			for (var i = 0; i < list.Count; i++)
			{
				var element = list[i];
				element.Shade(shade);
				if (previous != null)
				{
					// Each cell is placed its predecessor's width minus 5 to the right, so
					// neighbours overlap by 5 units.
					element.SetAfter(SetAfterDirection.Right, previous, previous.Widget.width - 5);
				}
				// Progress past the table clamps to the last cell; e.g. progress 9 with 7 cells
				// marks index 6 as current.
				if (i == MathU.Min(accountRegularBonusProgress, list.Count - 1))
				{
					element.SetCurrent();
					activeElement = element;
					shade = true;
				}
				previous = element;
				element.SetLocalPosition(element.GetLocalPosition().x, -7);
				// Earlier cells get a larger depth bump, so each draws over its right neighbour
				// where they overlap; e.g. with 7 cells index 0 gains 7 and index 6 gains 1.
				element.Widget.depth += list.Count - i;
			}
			if (previous != null)
			{
				previous.SetLastBonus();
			}
			_uiScrollView.RestrictWithinBounds(false);
			_uiScrollView.ResetPosition();
			// With five or more cells it centres the third cell near the start, the current cell
			// in the middle range and the third from last near the end; e.g. with 7 cells progress
			// 1 centres index 2, progress 3 index 3 and progress 5 index 4.
			if (list.Count >= 5)
			{
				if (accountRegularBonusProgress < 3)
				{
					_uiScrollView.Center(list[2].Widget);
				}
				else if (activeElement != null && accountRegularBonusProgress < list.Count - 3)
				{
					_uiScrollView.Center(activeElement.Widget);
				}
				else
				{
					_uiScrollView.Center(list[list.Count - 3].Widget);
				}
			}
		}

		public void UpdateData(List<pShopItem> bonusItems, DateTime accountBonusTime, int accountRegularBonusProgress)
		{
			var time = accountBonusTime - DateTime.Now;
			// A bonus time already passed leaves the label unchanged; e.g. 1 h 5 min 9 s left
			// shows 01, 05 and 09, each followed by its localized short unit.
			if (accountBonusTime >= DateTime.Now)
			{
				_timeLeft2.text = string.Format(@"{0}", string.Format(@"{0:00}{1} : {2:00}{3} : {4:00}{5}", time.Hours, Common.ShortHour, time.Minutes, Common.ShortMinute, time.Seconds, Common.ShortSecond));
			}
		}

		public override void Show()
		{
			SetParameters(Messages.RegularBonus);
			base.Show();
		}

		protected override void UpdateLocalization()
		{
			_timeLeft.text = Messages.Time;
		}
	}
}
