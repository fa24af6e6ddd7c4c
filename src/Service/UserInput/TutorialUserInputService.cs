/*
 * Tutorial variant of the survival user input service. RegisterTouchInputController fills its own
 * controller field from the factory, using the Tutorial game type's name and a cast to
 * ITutorialTouchInputController. The TouchInputController override returns this field instead of
 * the survival one. Stop halts the touch controller and disables the keyboard service, skipping
 * either when it is null.
 */
using Planet.Enums;
using Planet.Model.Options;
using Planet.Service.Tools;
using Uniject;

namespace Planet.Service.UserInput
{
	class TutorialUserInputService : SurvivalUserInputService, ITutorialUserInputService
	{
		ITutorialTouchInputController _touchInputController;

		public TutorialUserInputService(IInputServiceFactory inputServiceFactory, IOptions options, 
			IToolsService toolsService, IGenericFactory<ITouchInputController> touchInputControllerFactory) : base(inputServiceFactory, options, toolsService, touchInputControllerFactory)
		{
		}

		protected override ITouchInputController TouchInputController
		{
			get { return _touchInputController; }
		}

		public override void RegisterTouchInputController()
		{
			_touchInputController = (ITutorialTouchInputController)TouchInputControllerFactory.Create(GameType.Tutorial.ToString());
			Subscribe();
		}

		public void Stop()
		{
			// Null until RegisterTouchInputController has run, so Stop before registration only
			// touches the keyboard service.
			if (_touchInputController != null)
			{
				_touchInputController.Stop();
			}
			if (KeyboardInputService != null)
			{
				KeyboardInputService.Disable();
			}
		}
	}
}
