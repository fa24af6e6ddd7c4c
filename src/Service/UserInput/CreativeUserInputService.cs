/*
 * Manages the creative touch controller. Registration creates it through the factory, forwards its
 * FlyDown to this service, applies the stored fly setting from Options and subscribes.
 * Unregistration detaches FlyDown and turns fly mode off on the controller before the base
 * unregister. TouchInputController returns this controller, which stays null until registration.
 */
using Planet.Enums;
using Planet.Model.Options;
using Planet.Service.Tools;
using Uniject;
using Uniject.Interface;

namespace Planet.Service.UserInput
{
	public class CreativeUserInputService : UserInputService, ICreativeUserInputService
    {
        public CreativeUserInputService(IInputServiceFactory inputServiceFactory, 
			IOptions options, 
			IToolsService toolsService,
		    IGenericFactory<ITouchInputController> touchInputControllerFactory)
            : base(inputServiceFactory, options, toolsService, touchInputControllerFactory)
        {
        }

        protected override ITouchInputController TouchInputController
        {
            get { return _touchInputController; }
        }

        public override void RegisterTouchInputController()
        {
            // The factory must return an ICreativeTouchInputController for the Creative key, or
            // this cast throws.
            _touchInputController = (ICreativeTouchInputController)TouchInputControllerFactory.Create(GameType.Creative.ToString());
            _touchInputController.FlyDown += OnFlyDown;
            _touchInputController.SetFlyMode(Options.IsFlying);
            Subscribe();
        }

        public override void UnregisterTouchInputController()
        {
            _touchInputController.FlyDown -= OnFlyDown;
            _touchInputController.SetFlyMode(false);
            base.UnregisterTouchInputController();
        }

        private ICreativeTouchInputController _touchInputController;
    }
}
