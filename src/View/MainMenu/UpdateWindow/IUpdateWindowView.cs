/*
 * Three-button update dialog exposing an integer scroll bar value.
 */
using Planet.View.Shared.Windows.ThreeButtonDialogWindow;

namespace Planet.View.MainMenu.UpdateWindow
{
	internal interface IUpdateWindowView : IThreeButtonsDialogWindowView
	{
		int ScrollBarValue { get; }
	}
}
