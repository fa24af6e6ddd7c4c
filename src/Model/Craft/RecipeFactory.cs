/*
 * Turns the crafting and furnace recipe lists from the setup protocol settings into Recipe
 * objects. Each entry's result and ingredients become item stacks through the item stack factory,
 * then ValidateItemStack drops entries with unknown items, invalid metadata or no localized
 * description. Crafting entries also map the protocol category to a CraftGroup and take their item
 * category from the item set, while furnace entries use the short Recipe constructor with
 * single-item stacks. Skipped entries make the returned lists shorter than the settings lists.
 */
using System;
using System.Collections.Generic;
using protocol;
using Planet.Enums;
using Planet.Model.Map.Item;
using Planet.Model.Map.Item.Data;
using Planet.Service.Tools;
using Planet.Tools;
using Uniject.Interface;

namespace Planet.Model.Craft
{
    public class RecipeFactory : IRecipeFactory
	{
		private readonly IToolsService _toolsService;
		private readonly IItemStackFactory _itemStackFactory;
		private readonly IItemSet _itemSet;

		private const string CraftDescriptionPrefix = "CraftRecipe";
		private const string FurnaceDescriptionPrefix = "FurnaceRecipe";

		public RecipeFactory(IToolsService toolsService, IItemStackFactory itemStackFactory, IItemSet itemSet)
		{
			_toolsService = toolsService;
			_itemStackFactory = itemStackFactory;
			_itemSet = itemSet;
		}

		/// <summary>
		/// Builds one Recipe per valid crafting entry in settings order; with no entries an empty
		/// list is returned.
		/// </summary>
		public List<IRecipe> CreateRecipes()
		{
			var result = new List<IRecipe>();
			for (int i = 0; i < _toolsService.SetupProtocolSettings.CraftRecipes.Count; i++)
			{
				pCraftingRecipe craftingRecipe = _toolsService.SetupProtocolSettings.CraftRecipes[i];
				pItemStack resultItemStack = craftingRecipe.result;
				List<pItemStack> ingredients = craftingRecipe.ingredients;
				ItemStack[] components = new ItemStack[ingredients.Count];
				// Sizes are cast to byte, so a size above 255 wraps, e.g. 256 becomes 0 and 300
				// becomes 44.
				for (int j = 0; j < ingredients.Count; j++) components[j] = _itemStackFactory.CreateItemStack(ingredients[j].item.type, (byte)ingredients[j].size, ingredients[j].item.metadata);

				ItemStack craftedItem = _itemStackFactory.CreateItemStack(resultItemStack.item.type, (byte)resultItemStack.size, resultItemStack.item.metadata);

				// Validation runs before the category switch and item set lookup, so a rejected
				// entry never reaches them.
				if (!ValidateItemStack(craftedItem, false, components)) continue;

				// Any category without its own case falls back to Other, same as OTHER.
				CraftGroup craftGroup;
				switch (craftingRecipe.category)
				{
					case pCraftingRecipeCategory.BLOCK:
						craftGroup = CraftGroup.Block;
						break;
					case pCraftingRecipeCategory.TOOL:
						craftGroup = CraftGroup.Tool;
						break;
					case pCraftingRecipeCategory.ARMOR:
						craftGroup = CraftGroup.Armor;
						break;
					case pCraftingRecipeCategory.FOOD:
						craftGroup = CraftGroup.Food;
						break;
					case pCraftingRecipeCategory.OTHER:
						craftGroup = CraftGroup.Other;
						break;
					default:
						craftGroup = CraftGroup.Other;
						break;
				}

				try
				{
					// The item set lookup sits inside the try, so if it throws only this recipe is
					// dropped and its result type is logged.
					ItemCategory itemCategory = _itemSet[resultItemStack.item.type].ItemCategory;
					// The workbench flag becomes a CraftingTool by casting 1 or 0, so
					// Recipe.RequiresWorkbench is true only when Workbench has the numeric value
					// 1.
					result.Add(new Recipe(craftedItem, craftGroup, (CraftingTool)(craftingRecipe.requires_workbench ? 1 : 0), CraftDescriptionPrefix, craftingRecipe.id, craftingRecipe.check_metadata, itemCategory, components));
				}
				catch (Exception ex)
				{
					SLogger.LogError(string.Format(ex.Message + " [result.item_type: {0}] ", resultItemStack.item.type));
				}
			}

			return result;
		}

		/// <summary>
		/// Builds one Recipe per valid furnace entry; result and ingredient are single-item stacks,
		/// and ingredient_requires_metadata becomes CheckMetadata.
		/// </summary>
		public List<IRecipe> CreateFurnaceRecipes()
		{
			var result = new List<IRecipe>();
			for (int i = 0; i < _toolsService.SetupProtocolSettings.FurnaceRecipes.Count; i++)
			{
				pFurnaceRecipe furnaceRecipe = _toolsService.SetupProtocolSettings.FurnaceRecipes[i];
				pItem resultItem = furnaceRecipe.result;
				ItemStack craftedItem = _itemStackFactory.CreateItemStack(resultItem.type, 1, resultItem.metadata);
				ItemStack component = _itemStackFactory.CreateItemStack(furnaceRecipe.ingredient.type, 1, furnaceRecipe.ingredient.metadata);

				// Passing true makes validation look for the FurnaceRecipe key instead of
				// CraftRecipe.
				if (!ValidateItemStack(craftedItem, true, component)) continue;

				result.Add(new Recipe(craftedItem, FurnaceDescriptionPrefix, furnaceRecipe.ingredient_requires_metadata, component));
			}

			return result;
		}

		/// <summary>
		/// Returns false on the first rule that fails, in this order: unknown result item, invalid
		/// result metadata, missing localization key, then the unknown-item and metadata checks on
		/// each component. Unknown items fail without a log; the other failures log a warning or
		/// error.
		/// </summary>
		private bool ValidateItemStack(ItemStack itemStack, bool isFurnaceRecipe, params ItemStack[] components)
		{
			if (itemStack.Item is UnknownItem) return false;
			if (!itemStack.Item.IsValidMetadata(itemStack.ItemDamage))
			{
				SLogger.LogWarning(SLogger.LogComponents.Blocks, () => ("Item metadata not found. Item: " + itemStack.ItemName + "; metadata: " + itemStack.ItemDamage));
				return false;
			}

			// This key must match the one Recipe builds for Description: prefix, underscore,
			// result item id.
			if (!LanguageWrapper.Exist((isFurnaceRecipe ? FurnaceDescriptionPrefix : CraftDescriptionPrefix) + "_" + itemStack.Item.Id, "Recipes"))
			{
				SLogger.LogError("Missing localization for: " + (isFurnaceRecipe ? FurnaceDescriptionPrefix : CraftDescriptionPrefix) + "_" + itemStack.Item.Id);
				return false;
			}

			for (int i = 0; i < components.Length; i++)
			{
				if (components[i].Item is UnknownItem) return false;
				if (!components[i].Item.IsValidMetadata(components[i].ItemDamage))
				{
					SLogger.LogWarning(SLogger.LogComponents.Blocks, () => ("Item metadata not found. Item: " + components[i].ItemName + "; metadata: " + components[i].ItemDamage));
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Keeps nothing to hand back and returns null.
		/// </summary>
		public IList<IReleasable> Release()
		{
			return null;
		}
	}
}
