/*
 * Wraps the survival toolbox for the tutorial. It takes the same windows as the survival toolbox,
 * and also keeps the inventory window as its tutorial interface and the tutorial craft window.
 * Tutorial calls are passed to those windows or to the hotbar: switching buttons on and off,
 * finding buttons and workbench slots, choosing the recipe to point at, and stopping the blinking.
 * Two kinds of notice are passed outward. A recipe click in the craft window comes out as
 * RecipeListItemClicked with the same flag. Each inventory-window button that the base class
 * handles comes out as ToolboxShowing, after the base class has acted on it.
 */
using System;
using System.Collections.Generic;
using Planet.Controller.Game.Toolbox.ArmorWindow;
using Planet.Controller.Game.Toolbox.BrewingWindow;
using Planet.Controller.Game.Toolbox.ChestWindow;
using Planet.Controller.Game.Toolbox.CraftWindow;
using Planet.Controller.Game.Toolbox.FurnaceWindow;
using Planet.Controller.Game.Toolbox.Hotbar;
using Planet.Controller.Game.Toolbox.InventoryWindow;
using Planet.Controller.Game.Toolbox.InventoryWindow.TutorialInventoryWindow;
using Planet.Controller.Game.Toolbox.PrivateChestWindow;
using Planet.Controller.Game.Toolbox.StatusEffectWindow;
using Planet.Enums.View;
using Planet.View.Game.Toolbox;
using Uniject;
using Uniject.Interface;

namespace Planet.Controller.Game.Toolbox
{
    /// <summary>
    /// Survival toolbox of the tutorial: lets the tutorial switch inventory buttons on and off,
    /// find the buttons it points at, follow the recipe the player should craft and learn which
    /// window the player opens.
    /// </summary>
    public class TutorialToolboxController : SurvivalToolboxController, ITutorialToolboxController
    {
        private readonly ITutorialInventoryWindowController _tutorialInventoryWindowController;
        private readonly ITutorialCraftWindowController _tutorialCraftWindowController;

        public TutorialToolboxController(IToolboxView view, IHotbarController hotbarController,
                IInventoryWindowController inventoryWindowController, ITutorialCraftWindowController craftWindowController,
                IArmorWindowController armorWindowController, IFurnaceWindowController furnaceWindowController,
                IChestWindowController chestWindowController, IBrewingWindowController brewingWindowController,
                IDelayedStartLauncher delayedStartLauncher, IStatusEffectsWindowController statusEffectsWindowController,
                IPrivateChestWindowController privateChestWindowController)
                : base(view, hotbarController, inventoryWindowController, craftWindowController, armorWindowController,
                    furnaceWindowController, chestWindowController, brewingWindowController, delayedStartLauncher,
                    statusEffectsWindowController, privateChestWindowController)
        {
            // The tutorial binds its own inventory window (by the game type) and asks for its own
            // craft window, which is bound by its interface; another inventory window throws here.
            _tutorialInventoryWindowController = (ITutorialInventoryWindowController) inventoryWindowController;
            _tutorialCraftWindowController = craftWindowController;
            // Removed in Release, so that the craft window keeps no handler pointing back to this
            // toolbox after release.
            _tutorialCraftWindowController.RecipeListItemClicked += CraftWindowControllerOnRecipeListItemClicked;
        }

        /// <summary>
        /// Carries the craft window's flag unchanged: true when the clicked recipe is the one the
        /// tutorial points at.
        /// </summary>
        public event Action<bool> RecipeListItemClicked;
        public event Action<SurvivalInventoryWindowButtonType> ToolboxShowing;

        public ITransform CraftButton
        {
            // This is the craft button of the inventory window; CraftButtonInCraftWindow is the
            // one inside the craft window itself.
            get { return _tutorialInventoryWindowController.CraftButton; }
        }

        public ITransform InventoryButton
        {
            get { return HotbarController.InventoryButton; }
        }

        public ITransform CraftButtonInCraftWindow
        {
            get { return _tutorialCraftWindowController.CraftButton; }
        }

        public void EnableArmorButton(bool value)
        {
            _tutorialInventoryWindowController.EnableArmorButton(value);
        }

        public void EnableStatusEffectsButton(bool value)
        {
            // The call keeps the inventory window's member name as it is declared.
            _tutorialInventoryWindowController.EnablStatusEffectsButton(value);
        }

        public ITransform GetWorkbenchSlotTransform(int slot)
        {
            // Workbench slots are looked up on the hotbar, not on any window.
            return HotbarController.GetWorkbenchSlotTransform(slot);
        }

        public void SetCurrentRecipeId(int itemid)
        {
            // The craft window looks up the recipe by item id and marks it in its view; later
            // recipe clicks are compared against it.
            _tutorialCraftWindowController.SetCurrentRecipe(itemid);
        }

        /// <summary>
        /// The craft group is the only part of the toolbox that blinks.
        /// </summary>
        public void StopBlinking()
        {
            StopBlinkCraftGroup();
        }

        public void StopBlinkCraftGroup()
        {
            _tutorialCraftWindowController.StopBlinkCraftGroup();
        }

        public override IList<IReleasable> Release()
        {
            // Clearing both events drops every outside subscriber before the base class releases
            // its windows.
            _tutorialCraftWindowController.RecipeListItemClicked -= CraftWindowControllerOnRecipeListItemClicked;
            RecipeListItemClicked = null;
            ToolboxShowing = null;
            return base.Release();
        }

        /// <summary>
        /// Tells the tutorial which window replaced the inventory.
        /// </summary>
        protected override void InventoryWindowControllerOnButtonClicked(SurvivalInventoryWindowButtonType buttonType)
        {
            // The base class handles the click first, so ToolboxShowing is raised after it has
            // acted on the button.
            base.InventoryWindowControllerOnButtonClicked(buttonType);
            if (ToolboxShowing != null)
            {
                ToolboxShowing(buttonType);
            }
        }

        private void CraftWindowControllerOnRecipeListItemClicked(bool checkCorrectRecipe)
        {
            // With no subscribers the notice is simply dropped.
            if (RecipeListItemClicked != null)
            {
                RecipeListItemClicked(checkCorrectRecipe);
            }
        }
    }
}
