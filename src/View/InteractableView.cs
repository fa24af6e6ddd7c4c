using System;
using Planet.Service.Localization;
using Uniject;
using Uniject.Impl;
using UnityEngine;

namespace Planet.View
{
	/// <summary>
	/// Base for windows that answer keys. While the view is shown, every key released in a frame
	/// is passed to OnKeyPressed, which turns Escape into OnEscapePressed and so into the
	/// EscapePressed event its controller listens to. A hidden view's object is inactive and
	/// hears no keys.
	/// </summary>
	public abstract class InteractableView : View, IInteractableView
	{
		private static readonly KeyCode[] Keys = (KeyCode[])Enum.GetValues(typeof(KeyCode));

		protected InteractableView(TestableGameObject obj, ILocalizationService localizationService) : base(obj, localizationService)
		{
			((UnityGameObject)obj).obj.AddComponent<KeyListener>().View = this;
		}

		public event Action EscapePressed;

		protected virtual void OnEscapePressed()
		{
			var handler = EscapePressed;
			if (handler != null)
			{
				handler();
			}
		}

		protected virtual void OnKeyPressed(KeyCode keyCode)
		{
			if (keyCode == KeyCode.Escape)
			{
				OnEscapePressed();
			}
		}

		/// <summary>
		/// Runs on the view's own object, so the engine calls it only while the view is shown.
		/// </summary>
		private class KeyListener : MonoBehaviour
		{
			public InteractableView View;

			private void Update()
			{
				if (View == null)
				{
					return;
				}
				foreach (var key in Keys)
				{
					if (Input.GetKeyUp(key))
					{
						View.OnKeyPressed(key);
					}
				}
			}
		}
	}
}
