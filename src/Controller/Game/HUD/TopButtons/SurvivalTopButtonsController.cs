/*
 * Concrete top-buttons controller for the survival HUD view; it adds no behaviour and passes its
 * view and dropdown item factory to the shared base.
 */
using Planet.View.Factory;
using Planet.View.Game.HUD.TopButtons;
using Planet.View.Shared.DropDown.DropDownItem;
using Uniject.Interface;

namespace Planet.Controller.Game.HUD.TopButtons
{
	internal class SurvivalTopButtonsController : TopButtonsController, ISurvivalTopButtonsController
	{
		public SurvivalTopButtonsController(ISurvivalTopButtonsView view, 
											IPoolableFactory<IChatButtonTypeDropDownItem> dropDownItemFactory) : 
												base(view, dropDownItemFactory) { }
	}
}
