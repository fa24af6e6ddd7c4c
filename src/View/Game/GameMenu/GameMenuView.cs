/*
 * Builds an in-game menu whose buttons all report clicks through one ButtonClicked event carrying
 * a GameMenuButtonType. The constructor wires Back, Quit and the rented chunk list button
 * directly, then SetButtonsState enables and wires the mapped buttons whose flags are in the
 * subclass's EnabledButtons mask. Height stays zero until the Quit button's background sprite
 * first changes. QuitButtonBackgroundOnChange then measures the button table, sizes the background
 * and replays any offset that SetOffset stored while Height was zero.
 */
using System;
using System.Collections.Generic;
using Planet.Ads;
using Planet.Enums.View;
using Planet.Enums;
using Planet.Service.Localization;
using Planet.Tools;
using Planet.Tools.Extensions;
using Planet.Tools.NGUIExtensions;
using Planet.View.UIRootInheritor;
using Uniject;
using Uniject.Impl;
using Uniject.Interface;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = System.Random;

namespace Planet.View.Game.GameMenu
{
	public abstract class GameMenuView : OffsettableView, IGameMenuView
	{
		public event Action<GameMenuButtonType> ButtonClicked;

		[Specify("Content/9.BackToGameButton")] private UIButtonAdv _backGameButton;
		[Specify("Background")] protected UISprite Background;
		[Specify("BlockingCollider")] private UIWidget _blockingCollider;
		[Specify("Content")] protected UITablePositioned ButtonsTable;
		[Specify("Content/1.Label")] private UILabel _label;
		[Specify("Content/4.Map")] private UIButtonAdv _mapButton;
		[Specify("Content/6.OptionsButton")] private UIButtonAdv _optionsButton;
		[Specify("Content/5.PlayersListButton")] private UIButtonAdv _playerListButton;
		[Specify("Content/8.QuitButton")] protected UIButtonAdv QuitButton;
		[Specify("Content/3.BuyChunkButton")] private UIButtonAdv _rentChunkButton;
		[Specify("Content/2.RentedChunksButton")] protected UIButtonAdv RentedChunkListButton;
		[Specify("Content/7.RespawnButton")] private UIButtonAdv _respawnButton;
		/// <summary>
		/// Only these five buttons depend on EnabledButtons; Back, Quit and the rented chunk list
		/// button are wired apart from this map.
		/// </summary>
		private readonly Dictionary<GameMenuButtonType, UIButtonAdv> _buttons;
		protected int Height;
		private int _lastOffset;
		/// <summary>
		/// The last request that arrived while Height was zero; null if none came.
		/// </summary>
		private Couple<int, OffsetDirection> _offset;
		protected abstract GameMenuButtonType EnabledButtons { get; }

		protected GameMenuView(TestableGameObject obj, IUIRootInheritor uiRoot, ILocalizationService localizationService) : base(obj, localizationService)
		{
			_backGameButton.Clicked += () => OnButtonClicked(GameMenuButtonType.Back);
			QuitButton.Clicked += () => OnButtonClicked(GameMenuButtonType.Quit);
			RentedChunkListButton.Enabled = false;
			RentedChunkListButton.Clicked += () => OnButtonClicked(GameMenuButtonType.ChunkList);

			_buttons = new Dictionary<GameMenuButtonType, UIButtonAdv>()
			{
				{GameMenuButtonType.PlayerList, _playerListButton},
				{GameMenuButtonType.Respawn, _respawnButton},
				{GameMenuButtonType.Map, _mapButton},
				{GameMenuButtonType.RentChunk, _rentChunkButton},
				{GameMenuButtonType.Options, _optionsButton}
			};

			// This virtual call runs from the base constructor, before any subclass constructor
			// body, so EnabledButtons overrides must not rely on subclass fields.
			SetButtonsState();

			_blockingCollider.SetUnifiedAnchor(uiRoot.Transform);

			// Clicks on the blocking collider, which is anchored to the UI root, are reported as
			// Back.
			UIEventListener.Get(_blockingCollider.gameObject).onClick += go => OnButtonClicked(GameMenuButtonType.Back);
		}

		protected UIButtonAdv MapButton => _mapButton;

		public override void SetOffset(int offset,OffsetDirection offsetDirection)
		{
			if (Height == 0)
			{
				_offset = new Couple<int, OffsetDirection>(offset, offsetDirection);
				return;
			}

			// A repeated offset is skipped even if its direction differs, and because _lastOffset
			// starts at zero, a first offset of zero is skipped too.
			if (_lastOffset == offset)
				return;

			int extraOffset;

			var halfHeight = Mathf.FloorToInt(Height * 0.5f);
			var halfScreenHeight = Mathf.FloorToInt(Tools.Tools.NGUIScreenResolution.Z * 0.5f);
			// The Z component of NGUIScreenResolution serves as screen height; for example, Height
			// 200 and screen 720 give halfHeight 100, halfScreenHeight 360 and topPosition 260.
			var topPosition = halfScreenHeight - halfHeight;

			switch (offsetDirection)
			{
				case OffsetDirection.Top:
					{
						// With topPosition 260, offset 100 and current y 200, extraOffset is 160,
						// which is not above 200, so the code continues; offsetOnBottom is 420, so
						// extraOffset becomes 160 - 210 = -50.
						extraOffset = topPosition - offset;
						if (extraOffset > Obj.Transform.LocalPosition.y && offset > 0)
							return;

						var offsetOnBottom = topPosition + extraOffset;
						if (offsetOnBottom < 0)
							extraOffset = -topPosition;
						else
							extraOffset -= Mathf.FloorToInt(offsetOnBottom * 0.5f);
					}
					break;
				case OffsetDirection.Bottom:
					{
						// Mirrors Top: with offset 100 and current y -200, extraOffset is -160,
						// not below -200; offsetOnUp is -60, which is within 360, so extraOffset
						// becomes -160 + 210 = 50.
						extraOffset = offset - topPosition;
						if (extraOffset < Obj.Transform.LocalPosition.y && offset > 0)
							return;

						var offsetOnUp = halfHeight + extraOffset;
						if (offsetOnUp > halfScreenHeight)
							extraOffset = topPosition;
						else
							extraOffset += Mathf.FloorToInt((topPosition - extraOffset) * 0.5f);
					}
					break;
				// None leaves both the position and _lastOffset unchanged.
				case OffsetDirection.None:
					return;
				default:
					throw new ArgumentOutOfRangeException("offsetDirection", offsetDirection, null);
			}

			Obj.Transform.LocalPosition = new Vector3(Obj.Transform.LocalPosition.x, extraOffset, Obj.Transform.LocalPosition.z);

			_lastOffset = offset;
		}

		public override IList<IReleasable> Release()
		{
			ButtonClicked = null;

			return base.Release();
		}

		protected override List<OriginalAnchor> GetOriginalAnchors(OffsetDirection offsetDirection)
		{
			return null;
		}

		protected virtual void SetButtonsState()
		{
			Height = 0;
			foreach (var button in _buttons)
				SetButtonEnabled(button.Value, button.Key);

			// The handler sets onChange to null, which drops every subscriber, so each
			// subscription triggers one measurement.
			QuitButton.BackgroundSprite.onChange += QuitButtonBackgroundOnChange;
		}

		protected override void UpdateLocalization()
		{
			_backGameButton.Text = LangResources.Common.BackToGame;
			_mapButton.Text = LangResources.Common.Map;
			_playerListButton.Text = LangResources.Common.PlayersList;
			_optionsButton.Text = LangResources.Common.Options;
			QuitButton.Text = LangResources.Common.QuitToTitle;
			_respawnButton.Text = LangResources.Common.Respawn;
			_rentChunkButton.Text = LangResources.ChunkRent.RentChunk;
			RentedChunkListButton.Text = LangResources.ChunkRent.ChunkList;
			_label.text = LangResources.Game.GameMenu;
		}

		private void OnButtonClicked(GameMenuButtonType buttonType)
		{
			if (ButtonClicked != null)
				ButtonClicked(buttonType);
		}

		protected void QuitButtonBackgroundOnChange()
		{
			Background.SetLocalPositionY(0);
			ButtonsTable.SetLocalPositionY(0);

			QuitButton.BackgroundSprite.onChange = null;
			// Measured table height plus 14; for example, bounds of 186 give 200.
			Height = (int)(NGUIMath.CalculateRelativeWidgetBounds(ButtonsTable.transform).size.y + 14);
			Background.height = Height;

			// _offset is not cleared, so a later measurement replays the same request unless
			// _lastOffset already equals it.
			if (_offset != null)
				SetOffset(_offset.First, _offset.Second);
		}

		private void SetButtonEnabled(UIButtonAdv button, GameMenuButtonType type)
		{
			// HasFlag needs every bit of type to be set in the mask; only enabled buttons get a
			// click handler.
			if (EnabledButtons.HasFlag(type))
			{
				button.Enabled = true;
				button.Clicked += () => OnButtonClicked(type);
			}
			else
				button.Enabled = false;
		}
	}
}
