/*
 * Slides a text banner, with an optional icon sprite, down into view from above the anchored
 * widget, holds it for five seconds, then slides it back up and clears it. The constructor anchors
 * the widget to the UI root and computes the label's hidden height through InitializeParameters,
 * which runs again whenever the widget changes. ShowNotification sets the text, icon and font and
 * starts MoveTween, which chains the show and hide tweens in _tween and raises WidgetChanged at
 * both ends and Complete after hiding. SetOffset and Close kill the running tween and snap the
 * label back to the hidden height.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Planet.Ads;
using static Planet.Enums.LangResources;
using Planet.Service.Localization;
using Planet.Tools;
using Planet.Tools.Extensions;
using Planet.Tools.NGUIExtensions;
using Planet.View.UIRootInheritor;
using Uniject;
using Uniject.Impl;
using UnityEngine;

namespace Planet.View.Shared.TopNotification
{
	internal class TopNotificationView : OffsettableView, ITopNotificationView
	{
		[Specify("Panel/Label/Icon")]
		private UISprite _icon;

		[Specify("Panel/Label/Background")]
		private UISprite _notificationBackground;

		[Specify("Panel/Label")]
		private UILabel _notificationLabel;

		[Specify]
		private UIWidget _widget;

		protected readonly UIFont NGUIFont;

		protected readonly Font UnityFont;

		/// <summary>
		/// Local Y of the label when it sits out of view above the widget; recomputed by
		/// InitializeParameters on each widget change.
		/// </summary>
		private float _hiddenPosition;

		/// <summary>
		/// Holds whichever stage of the show/hide chain is current, so IsShowingNotification, Close
		/// and SetOffset act on the running stage.
		/// </summary>
		private Tweener _tween;

		public TopNotificationView(
			[Resource("Prefabs/View/Shared/TopNotification", ScenePath = "UI Root/Shared")] TestableGameObject obj,
			IUIRootInheritor uiRootInheritor,
			[Resource("Fonts/TTF/Arial")] Font unityFont,
			[Resource("Fonts/MolotFont")] UIFont nguiFont,
			ILocalizationService localizationService) : base(obj, localizationService)
		{
			UnityFont = unityFont;
			NGUIFont = nguiFont;
			// Starting with no text keeps SetOffset from restarting a tween before anything has
			// been shown, since it only animates while the label has text.
			_notificationLabel.text = null;
			_icon.enabled = false;

			_widget.onChange += WidgetOnChange;
			_widget.SetAnchor(uiRootInheritor.Transform);

			UIEventListener.Get(_notificationBackground.gameObject).onClick += go => BackgroundOnClick();

			_notificationLabel.width = 290;
			InitializeParameters();
		}

		public event Action Clicked;

		public event Action Complete;

		public event Action WidgetChanged;

		/// <summary>
		/// Rect of the background sprite, captured when the banner reaches its shown position and
		/// again when it has hidden; WidgetChanged subscribers read it.
		/// </summary>
		public Rect DeadArea { get; private set; }

		public bool IsShowingNotification
		{
			// True while either tween of the show/hide chain is running.
			get { return _tween != null && _tween.IsPlaying(); }
		}

		public override void SetOffset(int offset, OffsetDirection offsetDirection)
		{
			// An offset of 0 with no direction is treated as a top offset, so clearing the offset
			// also repositions the banner.
			if (offsetDirection == OffsetDirection.None && offset == 0)
			{
				offsetDirection = OffsetDirection.Top;
			}

			// Only top offsets affect this view; other directions are ignored.
			if (offsetDirection != OffsetDirection.Top)
			{
				return;
			}

			base.SetOffset(offset, offsetDirection);

			// A notification in progress restarts from the hidden height with a 0.02-second tween,
			// so it reaches its shown position again almost at once and then runs a fresh hold
			// before hiding.
			if (!string.IsNullOrEmpty(_notificationLabel.text))
			{
				_tween.Kill();
				_notificationLabel.SetLocalPositionY(_hiddenPosition);
				MoveTween(0.02f);
			}
		}

		public virtual void ShowNotification(string text, string notificationIconPath = null, bool nguiFont = true)
		{
			var hasIcon = !string.IsNullOrEmpty(notificationIconPath);
			_icon.enabled = hasIcon;
			// The background's top anchor follows the icon when one is shown and the label
			// otherwise, so the background covers the icon too.
			_notificationBackground.topAnchor.target = hasIcon ? _icon.cachedTransform : _notificationLabel.cachedTransform;

			if (hasIcon)
			{
				_icon.spriteName = notificationIconPath;
			}

			_notificationLabel.text = text;
			// The NGUI bitmap font is used only when the caller asks for it and the current
			// localization supports it; otherwise the Arial TrueType font is used.
			_notificationLabel.ambigiousFont = nguiFont && LocalizationService.CurrentLocalizationSupportsNguiFont ? NGUIFont : (UnityEngine.Object)UnityFont;
			// If a previous notification is still tweening, MoveTween logs and returns, so the new
			// text replaces the old one without restarting the animation.
			MoveTween(0.5f);
		}

		public override void Close()
		{
			// Kill without completion skips the OnComplete callbacks, so Complete is not raised
			// for a closed notification.
			_tween.Kill();
			_notificationLabel.SetLocalPositionY(_hiddenPosition);
			_notificationLabel.text = null;
		}

		protected override List<OriginalAnchor> GetOriginalAnchors(OffsetDirection offsetDirection)
		{
			if (offsetDirection == OffsetDirection.Top)
			{
				return new List<OriginalAnchor>
				{
					new OriginalAnchor(_widget, true),
				};
			}

			return null;
		}

		protected void OnClicked()
		{
			if (Clicked != null)
			{
				Clicked();
			}
		}

		protected void OnComplete()
		{
			if (Complete != null)
			{
				Complete();
			}
		}

		private void BackgroundOnClick()
		{
			OnClicked();
		}

		private void InitializeParameters()
		{
			// Puts the label half the widget height plus one background height above the widget
			// centre; e.g. widget height 100 and background height 60 give a hidden Y of 110.
			_notificationLabel.SetLocalPositionY(_widget.height * 0.5f + (_notificationBackground.height));
			_hiddenPosition = _notificationLabel.GetLocalPosition().y;
		}

		private void MoveTween(float duration)
		{
			if (_tween != null && _tween.IsPlaying())
			{
				SLogger.LogError(SLogger.LogComponents.Friendship, "Tween is already playing - this shouldn't happen");
				return;
			}
			var tweenTarget = _notificationLabel.cachedTransform;
			// With an icon, the target is lowered by the icon height plus its bottom anchor offset
			// so the icon also comes into view; e.g. icon height 40 and offset 10 lower it by 50.
			var iconShift = _icon.enabled ? (_icon.height + _icon.bottomAnchor.absolute) : 0;
			// Shown Y is the widget's top edge minus the background sprite's top border; e.g.
			// widget height 100 and border 20 give 30, or -20 with the icon above.
			var position = (_widget.height * 0.5f) - MathU.Abs(_notificationBackground.GetAtlasSprite().borderTop);

			const float hideDelay = 5f;
			const float hideDuration = 0.3f;

			// Show stage; its completion records DeadArea and starts the hide stage after a
			// 5-second delay, whose completion clears the text and raises Complete.
			_tween = tweenTarget.DOLocalMoveY(position - iconShift, duration)
				.OnComplete(() =>
				{
					NotificationWidgetOnChange();
					_tween = tweenTarget.DOLocalMoveY(_hiddenPosition, hideDuration).SetDelay(hideDelay)
					.OnComplete(() =>
					{
						NotificationWidgetOnChange();
						_notificationLabel.text = null;
						OnComplete();
					});
				});
		}

		private void NotificationWidgetOnChange()
		{
			DeadArea = _notificationBackground.GetWidgetRect();
			if (WidgetChanged != null)
			{
				WidgetChanged();
			}
		}

		private void WidgetOnChange()
		{
			InitializeParameters();
		}
	}
}
