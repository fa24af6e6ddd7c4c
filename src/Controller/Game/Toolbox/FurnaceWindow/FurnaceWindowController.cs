/*
 * Filters the player's inventory slots twice through the base GetPlayerSlots, once with the recipe
 * service's fuel test and once with its source test, and gives both lists to the view. When the
 * view reports a slot update with a stack and a button type, the controller answers with a
 * preview: the smelting result for a source, the stack itself for a result, and a cleared preview
 * when the slot is empty.
 */
using System.Collections.Generic;
using Planet.Controller.Entity;
using Planet.Controller.Game.Toolbox.ChestWindow;
using Planet.Controller.Shared.AdsTools;
using Planet.Enums.View;
using Planet.Model.Map.Item;
using Planet.View;
using Planet.View.Game.Toolbox.FurnaceWindow;
using Uniject.Interface;

namespace Planet.Controller.Game.Toolbox.FurnaceWindow
{
    /// <summary>
    /// Furnace window: offers the player's fuels or smeltable items, and previews what the source
    /// slot will smelt into.
    /// </summary>
    public class FurnaceWindowController : TileEntityWindowController, IFurnaceWindowController
    {
        private readonly IFurnaceWindowView _view;
        private readonly IFurnaceRecipesService _furnaceRecipesService;

        public FurnaceWindowController(IFurnaceWindowView view, IViewStack viewStack, IPlayerController playerController,
            IAdsToolsController adsToolsController, IFurnaceRecipesService furnaceRecipesService)
            : base(view, viewStack, playerController, adsToolsController)
        {
            _view = view;
            _furnaceRecipesService = furnaceRecipesService;
            // Removed again in Release.
            _view.NotifySlotUpdated += ViewOnNotifySlotUpdated;
        }

        public override void UpdateView()
        {
            _view.Refresh(GetPlayerSlots(_furnaceRecipesService.ItemIsFuel), GetPlayerSlots(_furnaceRecipesService.ItemIsSource));
        }

        public override IList<IReleasable> Release()
        {
            _view.NotifySlotUpdated -= ViewOnNotifySlotUpdated;
            return base.Release();
        }

        /// <summary>
        /// A source shows the result it would give as a preview; a finished result shows itself.
        /// </summary>
        private void ViewOnNotifySlotUpdated(ItemStack itemStack, FurnaceButtonType buttonType)
        {
            if (itemStack == null || itemStack.Item == null)
            {
                // An empty slot, or a stack with no item, clears the preview and gives it an empty
                // description.
                _view.SetPreviewResult(null, string.Empty, true);
                return;
            }

            switch (buttonType)
            {
                case FurnaceButtonType.Source:
                    // When the source has no smelting result, the preview shows null with an empty
                    // description. Otherwise the description is looked up by the id of the
                    // result's item, not of the source.
                    ItemStack result = _furnaceRecipesService.GetSmeltingResult(itemStack);
                    _view.SetPreviewResult(result, result != null ? _furnaceRecipesService.GetDescriptionRecipe(result.Item.Id) : string.Empty, true);
                    break;
                case FurnaceButtonType.Result:
                    // The finished stack is shown as it is. Unlike the source case, it passes
                    // false as the last argument.
                    _view.SetPreviewResult(itemStack, _furnaceRecipesService.GetDescriptionRecipe(itemStack.Item.Id), false);
                    break;
            }
        }
    }
}
