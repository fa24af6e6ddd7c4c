/*
 * Top-buttons controller for the tutorial view; it only passes its view and dropdown item factory
 * up to the survival controller, adding nothing.
 */
using Planet.View.Factory;
using Planet.View.Game.HUD.TopButtons;
using Planet.View.Shared.DropDown.DropDownItem;
using Uniject.Interface;

namespace Planet.Controller.Game.HUD.TopButtons
{
	internal class TutorialTopButtonsController : SurvivalTopButtonsController, ITutorialTopButtonsController
	{
		public TutorialTopButtonsController(ITutorialTopButtonsView view, 
											IPoolableFactory<IChatButtonTypeDropDownItem> dropDownItemFactory) :
											base(view, dropDownItemFactory) { }
	}
}
