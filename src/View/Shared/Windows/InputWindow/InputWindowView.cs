/*
 * Dialog window with a text input that it keeps above the on-screen keyboard. SetParameters
 * configures the texts, font, character limit and focus; Show subscribes to per-frame updates,
 * EventServiceOnUpdate repositions the window when keyboard visibility changes, and Close
 * unsubscribes, drops validation and hides the keyboard. SetPosition places the window's content
 * just under the top of the screen, minus any top offset, or, while the keyboard is up, lifts it
 * so the input clears the keyboard. SetValidationSymbols limits typing to a given character set.
 */
using System;
using System.Linq;
using Planet.Ads;
using Planet.Controller;
using Planet.Service.Localization;
using Planet.Tools;
using Planet.Tools.Extensions;
using Planet.Tools.NGUIExtensions;
using Planet.View.Shared.Windows.DialogWindow;
using Planet.View.UIRootInheritor;
using Uniject;
using Uniject.Impl;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Planet.View.Shared.Windows.InputWindow
{
	public class InputWindowView : DialogWindowView, IInputWindowView
	{
		[Specify("TextInput")]
		private UIInputAdvanced _input;

		private readonly IUnityEventService _eventService;
		private readonly UIFont _nguiFont;
		private readonly Font _unityFont;

		protected readonly IDelayedStartLauncher DelayedStartLauncher;
		/// <summary>
		/// Top offset last applied; subtracted in SetPosition.
		/// </summary>
		protected int _offset;
		private char[] _validationSymbols;
		protected bool Focus;
		/// <summary>
		/// Last seen keyboard visibility, compared each frame to detect a change.
		/// </summary>
		private bool _keyboardVisible;

		public InputWindowView(
			[Resource("Prefabs/View/Shared/Windows/InputWindow", ScenePath = "UI Root/ModalWindowsPanel")] TestableGameObject obj,
			IDelayedStartLauncher delayedStartLauncher,
			IUIRootInheritor inheritor,
			[Resource("Fonts/TTF/Arial")] Font unityFont,
			[Resource("Fonts/MolotFont")] UIFont nguiFont,
			IUnityEventService eventService,
			ILocalizationService localizationService) : base(obj, inheritor, localizationService)
		{
			DelayedStartLauncher = delayedStartLauncher;
			_unityFont = unityFont;
			_nguiFont = nguiFont;
			_eventService = eventService;

			// Stretches the blocking collider 200 units beyond its anchors at top and bottom.
			BlockingCollider.topAnchor.absolute = 200;
			BlockingCollider.bottomAnchor.absolute = -200;
		}

		public UIInputAdvanced Input
		{
			get { return _input; }
		}

		public string InputText
		{
			get { return Input.value; }
		}

		public void SetParameters(string windowName, string message, string inputText, string positiveButton, string negativeButton, int maxChars = 0, bool focus = false, bool trueTypeFont = false)
		{
			// Clears both the label and the value before the new default text is set.
			Input.label.text = Input.value = null;
			// The position is computed here only while it is still at the origin, i.e. on first
			// setup.
			if (Position == Vector3.zero)
			{
				SetPosition();
			}

			Focus = focus;
			// TrueType Arial when requested, the NGUI bitmap font otherwise.
			Input.label.ambigiousFont = trueTypeFont ? (Object)_unityFont : _nguiFont;
			// In NGUI's UIInput a limit of 0, the default here, means no limit.
			Input.characterLimit = maxChars;
			Input.defaultText = inputText;

			SetParameters(windowName, message, positiveButton, negativeButton);
			MessageLabel.ResetAndUpdateAnchors();
		}

		public void SetValidationSymbols(params char[] validationSymbols)
		{
			// A null or empty set is rejected with an error and leaves any earlier validation in
			// place.
			if (validationSymbols == null || validationSymbols.Length == 0)
			{
				SLogger.LogError("Validation symbols is empty!");
				return;
			}

			_validationSymbols = validationSymbols;
			Input.onValidate += OnInputValidate;
		}

		public override void SetOffset(int offset, OffsetDirection offsetDirection)
		{
			base.SetOffset(offset, offsetDirection);
			// While shrinking, only the base applies the offset; BackgroundOnChange reapplies it
			// through base.SetOffset.
			if (offsetDirection == OffsetDirection.Top && !IsShrinking)
			{
				_offset = offset;
				SetPosition();
			}
		}

		public override void Close()
		{
			// Restores a standard input type and removes the validator, so the next setup starts
			// without them.
			Input.inputType = UIInput.InputType.Standard;
			if (_validationSymbols != null)
			{
				_validationSymbols = null;
				Input.onValidate = null;
			}

			_eventService.Update -= EventServiceOnUpdate;
			_keyboardVisible = false;
			_input.HideKeyboard();
			base.Close();
		}

		public override void Show()
		{
			// Subscribes only when not already shown, so repeated Show calls do not add the
			// handler twice.
			if (!IsShown)
			{
				_eventService.Update += EventServiceOnUpdate;
			}
			base.Show();
			// Focus follows the flag given to SetParameters.
			Input.Select(Focus);
		}

		protected override void BackgroundOnChange()
		{
			base.BackgroundOnChange();

			if (IsShrinking)
			{
				base.SetOffset(Offset.First, Offset.Second);
			}
			else
			{
				SetPosition();
			}
		}

		protected virtual void OnSubmit()
		{
			InputOnReturnKeyPressed();
		}

		private char OnInputValidate(string text, int charIndex, char addedChar)
		{
			foreach (var character in _validationSymbols)
			{
				// Any character in the set passes; returning (char)0 makes NGUI reject the typed
				// character.
				if (Equals(character, addedChar))
				{
					return addedChar;
				}
			}
			return (char)0;
		}

		private float GetMaxTopPoint()
		{
			// Highest top edge among the window's direct child widgets other than the blocking
			// collider, starting from the background's top; a top edge is local Y plus
			// drawingDimensions.w.
			return Obj.Transform.Transform.GetComponentsInChildren<UIWidget>().Where(child => child.gameObject.transform.parent.Equals(Obj.Transform.Transform.transform) && !BlockingCollider.Equals(child)).Aggregate(Background.GetLocalPosition().y + Background.drawingDimensions.w, (current, child) => MathU.Max(child.GetLocalPosition().y + child.drawingDimensions.w, current));
		}

		private void SetPosition()
		{
			// e.g. NGUIScreenResolution.Z 1000, top point 300, background Y 0, offset 50 and
			// margin 10 give 500 - 300 - 0 - 50 - 10 = 140.
			var position = new Vector3(Position.x, (Tools.Tools.NGUIScreenResolution.Z >> 1) - GetMaxTopPoint() - Background.GetLocalPosition().y - _offset - Tools.Tools.SmallMargin, Position.z);
			if (_keyboardVisible)
			{
				var input = UIInput.selection as UIInputAdvanced;
				if (input != null && input.transform != null)
				{
					var inputYPosition = -input.GetLocalPosition().y + input.Background.height * 0.5f;
					// e.g. input at Y -200 with background height 60 gives 230; with keyboard
					// height 400 and Z 1000 the window Y is 400 - 500 + 230 = 130, putting the
					// input's lower edge at -100, the keyboard's top.
					var inputBottomMarginFromKeyboard = DeviceInfo.KeyboardHeight - (Tools.Tools.NGUIScreenResolution.Z * 0.5f) + inputYPosition;
					if (DeviceInfo.Platform == DeviceInfo.PlatformType.Android)
					{
						// Android adds 42 units of extra space above the keyboard.
						inputBottomMarginFromKeyboard += 42f;
					}
					position = new Vector3(Obj.Transform.LocalPosition.x, inputBottomMarginFromKeyboard, Obj.Transform.LocalPosition.z);
				}
				// While the keyboard is up the window only moves up, never down.
				if (Position.y < position.y)
				{
					Position = position;
				}
			}
			else
			{
				Position = position;
			}
		}

		private void EventServiceOnUpdate()
		{
			var keyboardVisible = TouchScreenKeyboard.visible;
			if (keyboardVisible != _keyboardVisible)
			{
				_keyboardVisible = keyboardVisible;
				// With no known keyboard height the window stays where it is, after the new
				// visibility is recorded.
				if (keyboardVisible && DeviceInfo.KeyboardHeight == 0)
				{
					SLogger.LogWarning(SLogger.LogComponents.GUI, () => "DeviceInfo.KeyboardHeight == 0");
					return;
				}

				SetPosition();
			}
		}
	}
}
