/*
 * Extends the input dialog with a color picker for chat messages: the picked color is applied to
 * the input text as it changes, and closing reports the button, the entered text and the color
 * together through its own Closed event. SetParameters fills in the message prompts, character
 * limit and focus, then sets the picker color.
 */
using System;
using Planet.Controller;
using static Planet.Enums.LangResources;
using Planet.Service.Localization;
using Planet.View.Shared.Windows.InputWindow;
using Planet.View.UIRootInheritor;
using Uniject;
using Uniject.Impl;
using UnityEngine;

namespace Planet.View.Shared.Windows.ChatInputWindow
{
	internal sealed class ChatInputWindowView : InputWindowView, IChatInputWindowView
	{
		[Specify("ColorPicker", CreateIfMissing = true)]
		private ColorPicker _colorPicker;
		
		public ChatInputWindowView(
			[Resource("Prefabs/View/Shared/Windows/ChatInputWindow", ScenePath = "UI Root/ModalWindowsPanel")] TestableGameObject obj,
			IDelayedStartLauncher delayedStartLauncher,
			IUIRootInheritor inheritor,
			[Resource("Fonts/TTF/Arial")] Font unityFont,
			[Resource("Fonts/MolotFont")] UIFont nguiFont,
			IUnityEventService eventService,
			ILocalizationService localizationService) : base(obj, delayedStartLauncher, inheritor, unityFont, nguiFont, eventService, localizationService)
		{
			// Seeds the input text color from the picker before any change event fires.
			Input.activeTextColor = _colorPicker.Color;
			_colorPicker.ColorChanged += ColorPickerOnColorChanged;

			Obj.Transform.LocalScale = new Vector3(0.8f, 0.8f, 0.8f);
		}

		public event Action<Enums.View.WindowButtonType, string, Color> Closed;

		public void SetParameters(Color color, int maxChars)
		{
			// Passes focus and the TrueType font as true, with no message and no preset input
			// text.
			SetParameters(Messages.YourMessage, null, null, Enums.LangResources.Windows.Ok, Enums.LangResources.Windows.Cancel, maxChars, true, true);
			Input.defaultText = Messages.EnterMessage;

			_colorPicker.SetColor(color);
		}

		/// <summary>
		/// Does not call the base, so subscribers to the base DialogWindowView.Closed event are not
		/// raised for this window.
		/// </summary>
		protected override void OnClosed(Enums.View.WindowButtonType result)
		{
			OnClosed(result, InputText, _colorPicker.Color);
		}
		
		private void ColorPickerOnColorChanged(Color color)
		{
			Input.activeTextColor = color;
			// Redraws the label so the new color shows on text already typed.
			Input.UpdateLabel();
		}

		private void OnClosed(Enums.View.WindowButtonType buttonType, string message, Color color)
		{
			if (Closed != null)
			{
				Closed(buttonType, message, color);
			}
		}

	}
}
