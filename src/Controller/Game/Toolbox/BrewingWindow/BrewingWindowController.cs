using Planet.Controller.Entity;
using Planet.Controller.Game.Toolbox.ChestWindow;
using Planet.Controller.Shared.AdsTools;
using Planet.Model.Map.Item;
using Planet.Model.Map.Item.Data;
using Planet.View;
using Planet.View.Game.Toolbox.BrewingWindow;

namespace Planet.Controller.Game.Toolbox.BrewingWindow
{
    /// <summary>
    /// Brewing stand window: offers the player's blaze powder as fuel, potion ingredients as the
    /// source, and bottles and potions for the three result slots.
    /// </summary>
    public class BrewingWindowController : TileEntityWindowController, IBrewingWindowController
    {
        /// <summary>
        /// Blaze powder, the brewing stand's only fuel.
        /// </summary>
        private const short BlazePowderId = 377;

        private readonly IBrewingWindowView _view;

        public BrewingWindowController(IBrewingWindowView view, IViewStack viewStack, IPlayerController playerController,
            IAdsToolsController adsToolsController)
            : base(view, viewStack, playerController, adsToolsController)
        {
            _view = view;
        }

        public override void UpdateView()
        {
            _view.Refresh(GetPlayerSlots(IsFuel), GetPlayerSlots(IsIngredient), GetPlayerSlots(IsBottle));
        }

        private static bool IsFuel(ItemStack itemStack)
        {
            return itemStack.Item.Id == BlazePowderId;
        }

        private static bool IsIngredient(ItemStack itemStack)
        {
            return itemStack.Item.IsIngredient(itemStack.ItemDamage);
        }

        private static bool IsBottle(ItemStack itemStack)
        {
            return itemStack.Item is ItemPotion || itemStack.Item is ItemGlassBottle;
        }
    }
}
