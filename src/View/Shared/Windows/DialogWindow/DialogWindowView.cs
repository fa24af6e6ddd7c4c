/*
 * Message window with an added positive button that reports which button closed it through Closed.
 * The positive button and Return close as Positive; Escape and a click on the blocking collider
 * outside the window close as Negative by way of OnEscapePressed. Subclasses change these paths by
 * overriding BlockingColliderOnClick and OnClosed.
 */
using System;
using static Planet.Enums.LangResources;
using Planet.Service.Localization;
using Planet.Tools.NGUIExtensions;
using Planet.View.Shared.Windows.MessageWindow;
using Planet.View.UIRootInheritor;
using Uniject;
using Uniject.Impl;
using UnityEngine;

namespace Planet.View.Shared.Windows.DialogWindow
{
	public class DialogWindowView : MessageWindowView, IDialogWindowView
	{
		[Specify("PositiveButton")]
		protected UIButtonAdv PositiveButton;

		public DialogWindowView(
			[Resource("Prefabs/View/Shared/Windows/DialogWindow", ScenePath = "UI Root/ModalWindowsPanel")] TestableGameObject obj,
			IUIRootInheritor inheritor,
			ILocalizationService localizationService) : base(obj, inheritor, localizationService)
		{
			UIEventListener.Get(BlockingCollider.gameObject).onClick += go => BlockingColliderOnClick();

			PositiveButton.Clicked += PositiveButtonOnClick;
		}

		public event Action<Enums.View.WindowButtonType> Closed;

		public void SetParameters(string windowName, string messageText, string positiveButton = null, string negativeButton = null)
		{
			// Null button texts fall back to the localized Ok and Cancel; the negative text goes
			// to the base as its button label.
			PositiveButton.Label.text = positiveButton ?? Enums.LangResources.Windows.Ok;
			base.SetParameters(windowName, messageText, negativeButton ?? Enums.LangResources.Windows.Cancel);
		}

		public override void ResetButtonsState()
		{
			PositiveButton.SetState(UIButtonColor.State.Normal, false);
			base.ResetButtonsState();
		}

		protected virtual void BlockingColliderOnClick()
		{
			OnEscapePressed();
		}

		protected virtual void OnClosed(Enums.View.WindowButtonType result)
		{
			if (Closed != null)
			{
				Closed(result);
			}
		}

		protected override void OnEscapePressed()
		{
			// The base Escape handling runs before Closed is raised with Negative.
			base.OnEscapePressed();
			NegativeButtonOnClick();
		}

		protected override void OnKeyPressed(KeyCode keyCode)
		{
			switch (keyCode)
			{
				case KeyCode.Return:
					// Return closes as Positive before the base key handling runs.
					InputOnReturnKeyPressed();
					break;
			}
			base.OnKeyPressed(keyCode);
		}

		protected void InputOnReturnKeyPressed()
		{
			PositiveButtonOnClick();
		}

		private void NegativeButtonOnClick()
		{
			OnClosed(Enums.View.WindowButtonType.Negative);
		}

		private void PositiveButtonOnClick()
		{
			OnClosed(Enums.View.WindowButtonType.Positive);
		}
	}
}
