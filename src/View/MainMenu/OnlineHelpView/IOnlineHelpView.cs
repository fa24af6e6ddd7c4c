/*
 * Online help view initialized with a help type and button count, reporting typed clicks.
 */
using System;
using Planet.Enums.View;

namespace Planet.View.MainMenu.OnlineHelpView
{
	public interface IOnlineHelpView : IOffsettableView, IInteractableView
	{
		event Action<HelpType> ButtonClicked;

		void Initialize(HelpType type, int buttonsActionsCount);
	}
}
