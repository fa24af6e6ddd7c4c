/*
 * Survival touch controller with a Stop step for the tutorial. Stop halts the joystick through its
 * own cast reference to the controls view, then runs the base Disable, which stops the finger
 * service and closes the view.
 */
using Planet.Controller;
using Planet.View.Game.HUD.Controls;

namespace Planet.Service.UserInput
{
	public class TutorialTouchInputController : SurvivalTouchInputController, ITutorialTouchInputController
	{
		readonly ITouchControlsView _controlsView;

		public TutorialTouchInputController(IControlsView controlsView, IDelayedStartLauncher delayedStartLauncher, 
			IFingerInputService fingerInputService) : base(controlsView, delayedStartLauncher, fingerInputService)
		{
			_controlsView = (ITouchControlsView)controlsView;
		}

		public void Stop()
		{
			_controlsView.Joystick.Stop();
			Disable();
		}
	}
}
