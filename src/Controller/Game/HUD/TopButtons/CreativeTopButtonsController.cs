/*
 * Concrete top-buttons controller for the creative HUD view; it adds no behaviour and passes its
 * view and dropdown item factory to the shared base.
 */
using Planet.View.Factory;
using Planet.View.Game.HUD.TopButtons;
using Planet.View.Shared.DropDown.DropDownItem;
using Uniject.Interface;

namespace Planet.Controller.Game.HUD.TopButtons
{
	internal class CreativeTopButtonsController : TopButtonsController, ICreativeTopButtonsController
	{
		public CreativeTopButtonsController(ICreativeTopButtonsView view,
											IPoolableFactory<IChatButtonTypeDropDownItem> dropDownItemFactory) : 
												base(view, dropDownItemFactory) { }
	}
}
