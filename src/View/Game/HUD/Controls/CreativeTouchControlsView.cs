/*
 * Adds a fly mode to the touch controls. The IsFlyMode setter swaps the jump and sneak button
 * positions and icons. While flying, jump clicks and sneak toggles are suppressed, and sneak press
 * and release are forwarded through SneakButtonPress instead. Fly button clicks only raise
 * FlyButtonClick and do not change IsFlyMode themselves.
 */
using System;
using System.Collections.Generic;
using Planet.Service.Localization;
using Planet.Tools.NGUIExtensions;
using Planet.View.UIRootInheritor;
using Uniject;
using Uniject.Impl;
using Uniject.Interface;
using UnityEngine;

namespace Planet.View.Game.HUD.Controls
{
	public class CreativeTouchControlsView : TouchControlsView, ICreativeControlsView
	{
		public event Action FlyButtonClick;
		public event Action<bool> SneakButtonPress;

		[Specify("BottomRightButtons/3.JumpButton")] protected UIWidget _jumpButtonWidget;
		[Specify("BottomRightButtons/1.SneakButton")] protected UIWidget _sneakButtonWidget;
		private readonly AnchorAbsolute _bottomButtonAnchors;
		private readonly AnchorAbsolute _topButtonAnchors;
		private bool _isFlyMode;

		public CreativeTouchControlsView([Resource("Prefabs/View/Game/HUD/Controls", ScenePath = "UI Root/Game", DontCreateDuplicates = true)] TestableGameObject obj, IJoystick joystick, IUIRootInheritor uiRootInheritor,
			ILocalizationService localizationService)
			: base(obj, joystick, uiRootInheritor, localizationService)
		{
			FlyButton.DisableClickSound();

			// The starting anchors of the two widgets are captured once; fly mode swaps them and
			// leaving fly mode restores them.
			_topButtonAnchors = _sneakButtonWidget.GetAnchorsAbsolute();
			_bottomButtonAnchors = _jumpButtonWidget.GetAnchorsAbsolute();
			FlyButton.Clicked += FlyButtonOnClick;
			SneakButton.Pressed += SneakButtonOnPress;
		}

		public bool IsFlyMode
		{
			get { return _isFlyMode; }
			set
			{
				FlyButton.Active = value;
				if (value)
				{
					// _isFlyMode is still false here, so SneakButtonOnClick's guard lets the base
					// sneak handler run.
					if (IsSneakMode)
						SneakButtonOnClick();

					// The jump icon keeps its own anchor target but takes the sneak icon's
					// absolute anchor values; the sneak icon is then turned half a turn.
					JumpButton.Icon.SetUnifiedAnchor(JumpButton.Icon.GetAnchorsAbsolute().Target, SneakButton.Icon.GetAnchorsAbsolute().Absolute);

					JumpButton.SetIconSprite("Joystick/JoystickArrow2");
					SneakButton.SetIconSprite("Joystick/JoystickArrow2");
					SneakButton.Icon.transform.localRotation = Quaternion.Euler(0, 0, 180);

					_jumpButtonWidget.SetUnifiedAnchor(_topButtonAnchors);
					_sneakButtonWidget.SetUnifiedAnchor(_bottomButtonAnchors);
				}
				else
				{
					JumpButton.Reset();
					var sneakAnchors = SneakButton.Icon.GetAnchorsAbsolute().Absolute;
					// Two of the sneak icon's absolute anchor values are applied to all four sides
					// of the jump icon's anchor.
					JumpButton.Icon.SetUnifiedAnchor(JumpButton.Icon.GetAnchorsAbsolute().Target, sneakAnchors[2], sneakAnchors[3], sneakAnchors[2], sneakAnchors[3]);

					SneakButton.Reset();
					SneakButton.Icon.transform.localRotation = Quaternion.identity;

					_jumpButtonWidget.SetUnifiedAnchor(_bottomButtonAnchors);
					_sneakButtonWidget.SetUnifiedAnchor(_topButtonAnchors);
				}

				// This is assigned last, which the sneak check above depends on.
				_isFlyMode = value;
			}
		}

		private void OnFlyButtonClick()
		{
			if (FlyButtonClick != null)
				FlyButtonClick();
		}

		private void FlyButtonOnClick()
		{
			OnFlyButtonClick();
		}

		protected override void JoystickOnJumpButtonClicked()
		{
			if (!IsFlyMode)
				OnJumpButtonClick();
		}

		protected override void JumpButtonOnClick()
		{
			if (!IsFlyMode)
				OnJumpButtonClick();
		}

		protected override void SneakButtonOnClick()
		{
			if (!IsFlyMode)
				base.SneakButtonOnClick();
		}

		protected virtual void SneakButtonOnPress(bool state)
		{
			// Outside fly mode, a press does nothing here.
			if (IsFlyMode)
				OnSneakButtonPress(state);
		}

		private void OnSneakButtonPress(bool state)
		{
			if (SneakButtonPress != null)
				SneakButtonPress(state);
		}

		public override IList<IReleasable> Release()
		{
			FlyButtonClick = null;
			SneakButtonPress = null;

			return base.Release();
		}
	}
}
