/*
 * Closes the age and gender dialog when the view reports a choice, then forwards the chosen age
 * and gender to any Closed subscribers, in that order.
 */
using System;
using Planet.Enums;
using Planet.View;
using Planet.View.GenderAgeSelection;
using Planet.Controller.Shared.AdsTools;
using Planet.Controller.Shared.Windows.DialogWindow;

namespace Planet.Controller.GenderAgeSelection
{
	public class GenderAgeSelectionWindowController : DialogWindowController, IGenderAgeSelectionWindowController
	{
		public GenderAgeSelectionWindowController(IViewStack viewStack, IGenderAgeSelectionWindowView view, IModalViewStack modalViewStack,
			IAdsToolsController adsToolsController)
			: base(viewStack, view, modalViewStack, adsToolsController)
		{
			view.Closed += ViewOnClosed;
		}

		public event Action<int, Gender> Closed;

		private void ViewOnClosed(int age, Gender gender)
		{
			Close();
			if (Closed != null)
			{
				Closed(age, gender);
			}
		}
	}
}
