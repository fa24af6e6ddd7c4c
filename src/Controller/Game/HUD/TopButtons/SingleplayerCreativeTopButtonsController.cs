/*
 * Top-buttons controller for the singleplayer creative view; it only passes its view and dropdown
 * item factory up to the creative controller, adding nothing.
 */
using Planet.View.Factory;
using Planet.View.Game.HUD.TopButtons;
using Planet.View.Shared.DropDown.DropDownItem;
using Uniject.Interface;

namespace Planet.Controller.Game.HUD.TopButtons
{
	internal class SingleplayerCreativeTopButtonsController : CreativeTopButtonsController, ISingleplayerCreativeTopButtonsController
	{
		public SingleplayerCreativeTopButtonsController(ISingleplayerCreativeTopButtonsView view, 
														IPoolableFactory<IChatButtonTypeDropDownItem> dropDownItemFactory) :
			base(view, dropDownItemFactory) { }
	}
}
