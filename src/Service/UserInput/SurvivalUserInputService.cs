/*
 * Supplies the survival touch controller to the UserInputService base.
 * RegisterTouchInputController asks the generic factory for a controller keyed by the Survival
 * game type's name, casts it to ISurvivalTouchInputController, and stores it as the overridden
 * TouchInputController before calling Subscribe. The cast throws if the factory returns another
 * type.
 */
using Planet.Enums;
using Planet.Model.Options;
using Planet.Service.Tools;
using Uniject;

namespace Planet.Service.UserInput
{
	public class SurvivalUserInputService : UserInputService, ISurvivalUserInputService
	{
		ISurvivalTouchInputController _touchInputController;

		public SurvivalUserInputService(IInputServiceFactory inputServiceFactory, IOptions options,
			IToolsService toolsService, IGenericFactory<ITouchInputController> touchInputControllerFactory) : base(inputServiceFactory, options, toolsService, touchInputControllerFactory)
		{
		}

		/// <summary>
		/// Returns null until RegisterTouchInputController has run.
		/// </summary>
		protected override ITouchInputController TouchInputController
		{
			get { return _touchInputController; }
		}

		public override void RegisterTouchInputController()
		{
			_touchInputController = (ISurvivalTouchInputController)TouchInputControllerFactory.Create(GameType.Survival.ToString());
			Subscribe();
		}
	}
}
