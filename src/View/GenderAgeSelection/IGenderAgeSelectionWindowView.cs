/*
 * Gender and age dialog that closes with an int and a Gender.
 */
using System;
using Planet.Enums;
using Planet.View.Shared.Windows.DialogWindow;

namespace Planet.View.GenderAgeSelection
{
	public interface IGenderAgeSelectionWindowView : IDialogWindowView
	{
		event Action<int, Gender> Closed;
	}
}
