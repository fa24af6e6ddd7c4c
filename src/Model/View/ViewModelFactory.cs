/*
 * Builds crafting, player-list and rented-chunk view models. The crafting ones are resolved
 * through the Ninject kernel and filled with counts from the player's main inventory. Recipe lists
 * are grouped by item category, and UpdateCraftRecipesListViewModel recomputes counts and
 * craftability for an existing grouping. Release clears the player controller, so the crafting
 * methods cannot be called after it.
 */
using Ninject;
using Planet.Controller;
using Planet.Controller.Entity;
using Planet.Enums;
using Planet.Model.Craft;
using Planet.Model.RentChunk;
using Planet.Model.View.Game.Toolbox.CraftWindow;
using Planet.Model.View.Game.Windows.ListWindows.PlayersListWindow;
using Planet.Model.View.Game.Windows.ListWindows.RentedChunksListWindow;
using Planet.Service.EntityPool;
using Planet.View.Entity;
using System.Collections.Generic;
using System.Linq;
using Uniject.Interface;

namespace Planet.Model.View
{
	public class ViewModelFactory : IViewModelFactory
	{
		private readonly IKernel _kernel;
		private IPlayerController _playerController;

		public ViewModelFactory(IKernel kernel, IPlayerController playerController)
		{
			_kernel = kernel;
			_playerController = playerController;
		}

		public IList<ICraftButtonViewModel> CreateCraftButtonModel(
			IRecipe recipe)
		{
			var itemsList = new List<ICraftButtonViewModel>();
			// Makes one button model per recipe component, each given the main-inventory count of
			// that item, matching damage when the recipe checks metadata.
			foreach (var itemStack in recipe.Components)
			{
				var id = itemStack.Item.Id;
				var itemCount = _playerController.InventoryController.GetMainInventoryItemCount(id, itemStack.ItemDamage, recipe.CheckMetadata);
				var model = _kernel.Get<ICraftButtonViewModel>();
				model.InitModel(itemStack, itemCount);
				itemsList.Add(model);
			}

			return itemsList;
		}

		public IDictionary<ItemCategory, List<ICraftRecipesListViewModel>>
			CreateCraftRecipesListViewModel(IList<IRecipe> list, CraftGroup craftGroup)
		{
			var dictionary = new Dictionary<ItemCategory, List<ICraftRecipesListViewModel>>();
			foreach (var recipe in list)
			{
				// Skips recipes from other craft groups.
				if(recipe.CraftGroup != craftGroup)
					continue;

				var model = _kernel.Get<ICraftRecipesListViewModel>();
				var currentCount = _playerController.InventoryController.GetMainInventoryItemCount(recipe.CraftingResult.Item.Id, recipe.CraftingResult.ItemDamage, checkMetadata: true);
				model.InitModel(recipe, recipe.CanBeCrafted(_playerController.InventoryController), currentCount);
				// The first recipe of a category starts its list. Later craftable recipes go to
				// the front and the rest to the back, e.g. A(no), B(yes), C(yes) gives [C, B, A].
				if (dictionary.ContainsKey(recipe.ItemCategory))
				{
					if (model.CanBeCrafted)
					{
						dictionary[recipe.ItemCategory].Insert(0, model);
					}
					else
					{
						dictionary[recipe.ItemCategory].Add(model);
					}
				}
				else
				{
					dictionary.Add(recipe.ItemCategory, new List<ICraftRecipesListViewModel> { model });
				}
			}
			// Puts categories that contain any craftable recipe first. OrderByDescending is
			// stable, so ties keep their insertion order.
			return dictionary.OrderByDescending(x => x.Value.Any(y => y.CanBeCrafted)).ToDictionary(z => z.Key, c => c.Value);
		}

		public IPlayersListWindowViewModel CreatePlayersListWindowViewModel(IEntityPoolService entityPoolService,
			long playerId, string playerName, long skin)
		{
			var model = new PlayersListWindowViewModel(entityPoolService.EntitiesPool);
			model.InitializeModel(playerId, playerName, skin);
			return model;
		}

		public IRentedChunksListWindowViewModel CreateRentedChunksListWindowViewModel(List<IRentedChunk> rentedChunks)
		{
			var model = new RentedChunksListWindowViewModel(rentedChunks);
			return model;
		}

		public IDictionary<ItemCategory, List<ICraftRecipesListViewModel>> UpdateCraftRecipesListViewModel(
			IDictionary<ItemCategory, List<ICraftRecipesListViewModel>> model)
		{
			foreach (var keyValuePair in model)
			{
				foreach (var value in keyValuePair.Value)
				{
					var recipe = value.Recipe;
					var currentCount = _playerController.InventoryController.GetMainInventoryItemCount(recipe.CraftingResult.Item.Id,
						recipe.CraftingResult.ItemDamage, checkMetadata: true);
					// Re-initializes each existing model with a fresh count and craftability,
					// without reordering lists or categories.
					value.InitModel(recipe, recipe.CanBeCrafted(_playerController.InventoryController), currentCount);
				}
			}
			return model;
		}

		public IList<IReleasable> Release()
		{
			// Only clears the player controller and returns null instead of a list.
			_playerController = null;
			return null;
		}
	}
}
