/*
 * Adds a gender choice and an age field to the shared dialog, and replaces its Closed event with
 * one that carries both values. The two buttons set _gender and mark only the chosen button as
 * selected. Show fills the dialog's texts and the button labels before the base show. OnClosed
 * runs the base class's handling first, then reports the age and gender.
 */
using System;
using Planet.Enums;
using Planet.Enums.View;
using Planet.Service.Localization;
using Planet.Tools.NGUIExtensions;
using Planet.View.Shared.Windows.DialogWindow;
using Planet.View.UIRootInheritor;
using Uniject;
using Uniject.Impl;

namespace Planet.View.GenderAgeSelection
{
	/// <summary>
	/// Dialog asking the player's gender and age. The positive button reports the choice; any
	/// other close reports no gender and age 0.
	/// </summary>
	public class GenderAgeSelectionWindowView : DialogWindowView, IGenderAgeSelectionWindowView
	{
		[Specify("MaleButton")]
		private UIButtonAdv _maleButton;

		[Specify("FemaleButton")]
		private UIButtonAdv _femaleButton;

		[Specify("AgeInput")]
		private UIInput _ageInput;

		/// <summary>
		/// Kept between showings, since Show does not reset it or the buttons' selected state.
		/// </summary>
		private Gender _gender = Gender.NotSpecified;

		public GenderAgeSelectionWindowView(
			[Resource("Prefabs/View/GenderAgeSelectionWindow", ScenePath = "UI Root/ModalWindowsPanel")] TestableGameObject obj,
			IUIRootInheritor inheritor,
			ILocalizationService localizationService) : base(obj, inheritor, localizationService)
		{
			_maleButton.Clicked += () => SelectGender(Gender.Male);
			_femaleButton.Clicked += () => SelectGender(Gender.Female);
		}

		/// <summary>
		/// The new keyword hides the base Closed event: a listener on this class gets the age and
		/// gender, while one subscribed through the base type gets the base event.
		/// </summary>
		public new event Action<int, Gender> Closed;

		public override void Show()
		{
			SetParameters(LangResources.Messages.GenderSelection, LangResources.Messages.GenderSelectionMessage);
			_maleButton.Text = LangResources.Windows.Male;
			_femaleButton.Text = LangResources.Windows.Female;
			base.Show();
		}

		protected override void OnClosed(WindowButtonType result)
		{
			base.OnClosed(result);
			int age;
			// Positive with "25" gives 25 and the chosen gender; Positive with "" or "abc" gives 0
			// with the chosen gender; any other button gives 0 and NotSpecified, whatever was
			// typed.
			if (result != WindowButtonType.Positive || !int.TryParse(_ageInput.value, out age))
			{
				age = 0;
			}
			if (Closed != null)
			{
				Closed(age, result == WindowButtonType.Positive ? _gender : Gender.NotSpecified);
			}
		}

		private void SelectGender(Gender gender)
		{
			_gender = gender;
			_maleButton.SetSelectedState(gender == Gender.Male);
			_femaleButton.SetSelectedState(gender == Gender.Female);
		}
	}
}
