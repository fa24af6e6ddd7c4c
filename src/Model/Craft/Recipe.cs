/*
 * Holds one crafting or furnace recipe (result stack, ingredient stacks, group, tool and category)
 * and checks whether a player's main inventory has enough of every ingredient. The short
 * constructor fills in furnace defaults and forwards to the full one. The result stack is never
 * handed out directly; every read of CraftingResult goes through Clone.
 */
using System;
using Planet.Controller.Inventory;
using Planet.Enums;
using Planet.Model.Map.Item;
using Planet.Tools;

namespace Planet.Model.Craft
{
    public class Recipe : IRecipe
    {
		private readonly CraftingTool _craftingTool;
		private readonly string _descriptionKey;

		private ItemStack _craftingResult;

		/// <summary>
		/// Furnace-style recipe: no group, the Furnace tool, recipe id -1 and the StubBlocks
		/// category.
		/// </summary>
		public Recipe(ItemStack craftResult, string descriptionKey, bool checkMetadata, params ItemStack[] components) :
			this(craftResult, CraftGroup.None, CraftingTool.Furnace, descriptionKey, -1, checkMetadata, ItemCategory.StubBlocks, components)
		{
		}

		public Recipe(ItemStack craftResult, CraftGroup craftGroup, CraftingTool craftingTool, string descriptionKey, int recipeId, bool checkMetadata, ItemCategory itemCategory, params ItemStack[] components)
		{
			CraftingResult = craftResult;
			RecipeId = recipeId;
			CraftGroup = craftGroup;
			Components = components;
			_craftingTool = craftingTool;
			CheckMetadata = checkMetadata;
			ItemCategory = itemCategory;
			// The localization key joins the prefix and the result item id, e.g. prefix
			// CraftRecipe and item id 5 give CraftRecipe_5; craftResult must not be null here.
			_descriptionKey = string.Format("{0}_{1}", descriptionKey, craftResult.Item.Id);
		}

		public bool CheckMetadata { get; private set; }

		public ItemStack[] Components { get; private set; }

		public CraftGroup CraftGroup { get; private set; }

		public ItemStack CraftingResult
		{
			get
			{
				return _craftingResult.Clone();
			}
			private set
			{
				_craftingResult = value;
			}
		}

		public string Description { get { return LangResources.Get(_descriptionKey, "Recipes"); } }

		public ItemCategory ItemCategory { get; private set; }

		public int RecipeId { get; private set; }

		/// <summary>
		/// Only the Workbench tool counts, so Furnace and any other tool give false.
		/// </summary>
		public bool RequiresWorkbench { get { return _craftingTool == CraftingTool.Workbench; } }

		/// <summary>
		/// Returns false at the first ingredient whose inventory count, matched by id and damage
		/// and by metadata when CheckMetadata is set, is below its stack size; an empty component
		/// list gives true.
		/// </summary>
		public bool CanBeCrafted(IPlayerInventoryController inventoryController)
		{
			for (int i = 0; i < Components.Length; i++)
			{
				ItemStack itemStack = Components[i];
                // If the count lookup throws, the ingredient name is logged and that ingredient is
                // treated as present, so the loop goes on to the next one.
                try
                {
                    if (inventoryController.GetMainInventoryItemCount(itemStack.Item.Id, itemStack.ItemDamage, CheckMetadata) < itemStack.StackSize)
                        return false;
                }
                catch (Exception)
                {
                    SLogger.LogError(itemStack.ItemName);
                }
			}

			return true;
		}
	}
}
