/*
 * Controls help view with background toggles and item setup that depends on an in-game flag.
 */
namespace Planet.View.MainMenu.ControlsHelpView
{
	public interface IControlsHelpView : IOffsettableView, IInteractableView
	{
		void EnableBackground();

		void DisableBackground();

		void InitializeControlsHelpItem(bool inGame);
	}
}
