/*
 * Survival-mode touch controller that adds nothing to TouchInputController and passes its three
 * dependencies straight to the base constructor, giving a distinct ISurvivalTouchInputController
 * type.
 */
using Planet.Controller;
using Planet.View.Game.HUD.Controls;

namespace Planet.Service.UserInput
{
	public class SurvivalTouchInputController : TouchInputController, ISurvivalTouchInputController
	{
		public SurvivalTouchInputController(IControlsView controlsView, IDelayedStartLauncher delayedStartLauncher,
			IFingerInputService fingerInputService) : base(controlsView, delayedStartLauncher, fingerInputService)
		{
		}
	}
}
