/*
 * One day cell of the daily bonus table, taken from and returned to a pool. OnGetFromPool resets
 * it to a plain, shaded day; Initialize fills the texts and stores the day number that Clicked
 * later reports; the window then calls Shade, SetCurrent and SetLastBonus to mark the current and
 * final days. The three background textures are loaded in the constructor of each instance.
 */
using System;
using static Planet.Enums.LangResources;
using Planet.Tools.NGUIExtensions;
using Planet.View.Game.Shared;
using Uniject;
using Uniject.Impl;
using UnityEngine;

namespace Planet.View.Shared.Windows.DailyBonus
{
	/// <summary>
	/// Сущность ежедневного бонуса
	/// </summary>
	public class DailyBonusItem : RuntimeInstantiatedItem, IDailyBonusItem
	{
		[Specify]
		private UITexture _bgSprite;

		[Specify]
		private UIButtonAdv _button;

		[Specify("Cost")]
		private UILabel _cost;

		[Specify("CostLabel")]
		private UILabel _costLabel;

		[Specify("Label")]
		private UILabel _dayLabel;

		[Specify("TodayBg/Today")]
		private UILabel _todayLabel;

		[Specify("TodayBg")]
		private UISprite _todaySprite;

		[Specify("Sprite")]
		private UISprite _gift;

		/// <summary>
		/// Tint for shaded cells; Shade(false) restores white.
		/// </summary>
		private static readonly Color GrayColor = new Color32(80, 80, 80, 255);
		private readonly Texture2D _final;
		private readonly Texture2D _day;
		private readonly Texture2D _today;
		/// <summary>
		/// Day number reported by Clicked; set only by Initialize.
		/// </summary>
		private int _dayModel;

		public DailyBonusItem([Resource("Prefabs/View/Shared/Windows/DailyBonus/DailyBonusItem")] TestableGameObject obj)
			: base(obj)
		{
			_final = Resources.Load<Texture2D>("Images/DailyBonus/Final");
			_day = Resources.Load<Texture2D>("Images/DailyBonus/Day");
			_today = Resources.Load<Texture2D>("Images/DailyBonus/Today");

			_button.Clicked += ButtonOnClicked;
		}

		private void ButtonOnClicked()
		{
			if (Clicked != null)
			{
				Clicked(_dayModel);
			}
		}

		public event Action<int> Clicked;

		public UIWidget Widget
		{
			get { return _bgSprite; }
		}

		public void Initialize(ITransform parent, int quantity, int day)
		{
			// The quantity string is also handed to the base Initialize together with the parent
			// transform.
			Initialize(parent, quantity.ToString());
			_cost.text = quantity.ToString();
			// Localized day word, a space and the number; e.g. day 3 ends in " 3".
			_dayLabel.text = Messages.Day + " " + day;
			_todayLabel.text = Messages.Today;
			_costLabel.text = Messages.Coins;
			_dayModel = day;
		}

		/// <summary>
		/// Текущий ежедневный бонус
		/// </summary>
		public void SetCurrent()
		{
			_bgSprite.mainTexture = _today;
			_todayLabel.gameObject.SetActive(true);
			_todaySprite.gameObject.SetActive(true);
			_dayLabel.gameObject.SetActive(false);
			Shade(false);
		}

		/// <summary>
		/// Последний ежедневный бонус в таблице
		/// </summary>
		public void SetLastBonus()
		{
			_bgSprite.mainTexture = _final;
			// The final cell is shaded unless it is the current day, since only SetCurrent
			// activates the today label and Reset hides it.
			Shade(!_todayLabel.gameObject.activeSelf);
		}

		public void OnGetFromPool()
		{
			Reset();
			Enabled = true;
		}

		public void OnPutToPool()
		{
			// Drops all subscribers so a reused cell does not report clicks to its previous owner.
			Clicked = null;
			Enabled = false;
		}

		public void Shade(bool enable)
		{
			_bgSprite.color = enable ? GrayColor : Color.white;
			_gift.color = enable ? GrayColor : Color.white;
			_costLabel.color = enable ? GrayColor : Color.white;
			_cost.color = enable ? GrayColor : Color.white;
			// The button and its collider follow the same flag as the gray tint.
			_button.enabled = enable;
			_button.Collider.enabled = enable;
		}

		private void Reset()
		{
			_bgSprite.mainTexture = _day;
			_todayLabel.gameObject.SetActive(false);
			_todaySprite.gameObject.SetActive(false);
			_dayLabel.gameObject.SetActive(true);
			Shade(true);
		}
	}
}
