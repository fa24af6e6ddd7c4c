using System;
using System.Collections.Generic;
using Planet.Enums.View;
using Planet.Service.Localization;
using Planet.View.Shared.Windows.DialogWindow;
using Planet.View.UIRootInheritor;
using Uniject.Impl;
using UnityEngine;
using Xunit;

namespace Planet.Tests {
	public class StartupTests {
		sealed class UIRoot : IUIRootInheritor {
			readonly GameObject _root = new GameObject ("UI Root");
			public Transform Transform { get { return _root.transform; } }
			public Camera Camera { get { return null; } }
		}

		sealed class Localization : ILocalizationService {
			public event Action LocalizationChanged { add { } remove { } }
			public bool CurrentLocalizationSupportsNguiFont { get { return true; } }
			public UnityEngine.Object LabelFont { get { return null; } }
			public FontType LabelFontType { get { return FontType.NGUI; } }
			public List<SystemLanguage> SupportedLocalizations { get { return new List<SystemLanguage> (); } }
			public void ChangeLocalization (string language) { }
		}

		[Fact]
		public void A_dialog_sets_its_texts_through_the_message_window_and_its_buttons_read_ok_and_cancel ()
		{
			var window = new GameObject ("DialogWindow");
			var view = new DialogWindowView (new UnityGameObject (window), new UIRoot (), new Localization ());

			view.SetParameters ("Title", "Message");

			var texts = new List<string> ();
			foreach (var label in window.GetComponentsInChildren<UILabel> (true))
				texts.Add (label.transform.parent.name + "/" + label.name + "=" + label.text);
			Assert.Contains ("DialogWindow/MessageLabel=Message", texts);
			Assert.Contains ("PositiveButton/Label=Ok", texts);
			Assert.Contains ("NegativeButton/Label=Cancel", texts);
		}
	}
}
