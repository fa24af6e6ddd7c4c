/*
 * Builds the view models for crafting, the players list and the rented-chunks list, and can be
 * released. Craft recipes come back grouped by ItemCategory, and the update method takes such a
 * grouping and returns one of the same shape.
 */
namespace Planet.Model.View
{
    using System.Collections.Generic;
    using Planet.Enums;
    using Planet.Model.Craft;
    using Planet.Model.View.Game.Toolbox.CraftWindow;
    using Planet.Model.View.Game.Windows.ListWindows.PlayersListWindow;
    using Planet.Model.View.Game.Windows.ListWindows.RentedChunksListWindow;
    using Planet.Service.EntityPool;
    using Uniject.Interface;

    public interface IViewModelFactory : IReleasable
    {
        /// <summary>
        /// Returns a list of button models for one recipe; each ICraftButtonViewModel pairs an
        /// ItemStack with a required count.
        /// </summary>
        IList<ICraftButtonViewModel> CreateCraftButtonModel(IRecipe recipe);

        IDictionary<ItemCategory, List<ICraftRecipesListViewModel>> CreateCraftRecipesListViewModel(IList<IRecipe> list, CraftGroup craftGroup);

        /// <summary>
        /// The caller supplies the entity pool service alongside the local player's id, name and
        /// skin.
        /// </summary>
        IPlayersListWindowViewModel CreatePlayersListWindowViewModel(IEntityPoolService entityPoolService, long playerId, string playerName, long skin);

        IRentedChunksListWindowViewModel CreateRentedChunksListWindowViewModel(List<Model.RentChunk.IRentedChunk> rentedChunks);

        IDictionary<ItemCategory, List<ICraftRecipesListViewModel>> UpdateCraftRecipesListViewModel(IDictionary<ItemCategory, List<ICraftRecipesListViewModel>> model);
    }
}
