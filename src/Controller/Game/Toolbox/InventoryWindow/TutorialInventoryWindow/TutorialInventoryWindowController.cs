/*
 * Survival inventory window used by the tutorial. It only adds access to the view's craft button
 * as an ITransform, so the tutorial can point at it.
 */
using Planet.Controller.Shared.AdsTools;
using Planet.Model.Inventory;
using Planet.View;
using Planet.View.Game.Toolbox.SurvivalInventoryWindowView;
using Uniject;

namespace Planet.Controller.Game.Toolbox.InventoryWindow.TutorialInventoryWindow
{
    public class TutorialInventoryWindowController : SurvivalInventoryWindow.SurvivalInventoryWindow.SurvivalInventoryWindowController, ITutorialInventoryWindowController
    {
        private readonly ISurvivalInventoryWindowView _view;

        public TutorialInventoryWindowController(IViewStack viewStack, ISurvivalInventoryWindowView view, IInventorySurvival inventory, IAdsToolsController adsToolsController)
            : base(viewStack, view, inventory, adsToolsController)
        {
            _view = view;
        }

        /// <summary>
        /// Creates a fresh UnityTransform wrapper on each read. The view is kept here because the
        /// base class stores its own private copy.
        /// </summary>
        public ITransform CraftButton { get { return new Uniject.Impl.UnityTransform(_view.CraftButton.gameObject); } }
    }
}
