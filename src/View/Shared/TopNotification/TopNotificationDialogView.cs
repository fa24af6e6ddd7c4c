/*
 * Shows a top notification with a positive and a negative button, and reports which one was
 * pressed through Clicked. ShowNotification gives both button labels the same font choice as the
 * base text before showing. SetParameters fills in the button texts and, only when the labels use
 * a Unity dynamic font, raises the buttons' backgrounds slightly if the labels wrap. Because
 * SetParameters checks the font already assigned, calling it after ShowNotification gives the font
 * check the current choice.
 */
using System;
using JetBrains.Annotations;
using Planet.Enums.View;
using Planet.Service.Localization;
using Planet.Tools.NGUIExtensions;
using Planet.View.UIRootInheritor;
using UnityEngine;
using Uniject;
using Uniject.Impl;

namespace Planet.View.Shared.TopNotification
{
	internal class TopNotificationDialogView : TopNotificationView, ITopNotificationDialogView
	{
		// ReSharper disable InconsistentNaming
		[Specify("Panel/Label/NegativeButton")]
		private UIButtonAdv _negativeButton;

		[Specify("Panel/Label/PositiveButton")]
		private UIButtonAdv _positiveButton;

		// ReSharper restore InconsistentNaming

		public TopNotificationDialogView([Resource("Prefabs/View/Shared/TopNotificationDialog", ScenePath = "UI Root/Shared")] TestableGameObject obj, IUIRootInheritor uiRootInheritor,
			[Resource("Fonts/TTF/Arial")] Font unityFont, [Resource("Fonts/MolotFont")] UIFont nguiFont, ILocalizationService localizationService)
			: base(obj, uiRootInheritor, unityFont, nguiFont, localizationService)
		{
			_positiveButton.Clicked += delegate
			{
				OnClicked(WindowButtonType.Positive);
			};
			_negativeButton.Clicked += delegate
			{
				OnClicked(WindowButtonType.Negative);
			};
		}

		public event Action<WindowButtonType> Clicked;

		public void SetParameters(string positiveButtonText, string negativeButtonText)
		{
			_positiveButton.Label.text = positiveButtonText;
			_negativeButton.Label.text = negativeButtonText;

			// Only a Unity dynamic font gets the wrap adjustment; NGUI bitmap fonts keep their
			// anchors as they are.
			if (_positiveButton.Label.ambigiousFont is Font)
			{
				var multyline =
					_positiveButton.Label.processedText.Split('\n').Length + _negativeButton.Label.processedText.Split('\n').Length > 2;
				int addPixelY = multyline ? 3 : 0;
				_positiveButton.Background.topAnchor.absolute = addPixelY;
				_negativeButton.Background.topAnchor.absolute = addPixelY;
			}
		}

		public override void ShowNotification(string text, string notificationIconPath = null, bool nguiFont = true)
		{
			// The NGUI bitmap font is used only when the caller asks for it and the current
			// localization supports it; in every other case the Unity font is used.
			if (nguiFont && LocalizationService.CurrentLocalizationSupportsNguiFont)
			{
				_positiveButton.Label.ambigiousFont = NGUIFont;
				_negativeButton.Label.ambigiousFont = NGUIFont;
			}
			else
			{
				_positiveButton.Label.ambigiousFont = UnityFont;
				_negativeButton.Label.ambigiousFont = UnityFont;
			}

			base.ShowNotification(text, notificationIconPath, nguiFont);
		}

		protected virtual void OnClicked(WindowButtonType result)
		{
			var handler = Clicked;
			if (handler != null)
			{
				handler(result);
			}
		}
	}
}
