/*
 * Die window view that combines the dialog and message window contracts and adds a creative-button
 * toggle.
 */
using Planet.View.Shared.Windows.DialogWindow;
using Planet.View.Shared.Windows.MessageWindow;

namespace Planet.View.Game.Survival
{
	public interface IDieWindowView : IDialogWindowView, IMessageWindowView
	{
		void EnableCreativeButton(bool enableCreativeButton);
	}
}
