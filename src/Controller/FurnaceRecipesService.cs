/*
 * Loads furnace recipes from the recipe factory at construction into a table keyed by each
 * recipe's first component, then answers smelting, source and description questions by scanning
 * that table. A recipe matches an input stack by item id alone, or, when it sets CheckMetadata, by
 * its component's IsItemEqual check with the second argument true. Fuel is judged from the item's
 * own FuelTime, not from any recipe. Release empties the table and returns the factory for the
 * caller to release.
 */
using System.Collections.Generic;
using Planet.Model.Craft;
using Planet.Model.Map.Item;
using Uniject.Interface;

namespace Planet.Controller
{
    public interface IFurnaceRecipesService : IReleasable
    {
        string GetDescriptionRecipe(short resultItemId);
        ItemStack GetSmeltingResult(ItemStack itemStack);
        IRecipe GetSmeltingRecipe(ItemStack itemStack);
        bool ItemIsSource(ItemStack itemStack);
        int GetItemBurnTime(ItemStack itemStack);
        bool ItemIsFuel(ItemStack itemStack);
    }

    public class FurnaceRecipesService : IFurnaceRecipesService
    {
        private readonly IRecipeFactory _recipeFactory;
        /// <summary>
        /// Keyed by the recipe's first component; Add throws if an equal key is already present.
        /// </summary>
        private readonly Dictionary<ItemStack, IRecipe> _smeltingList = new Dictionary<ItemStack, IRecipe>();
        private readonly HashSet<short> _requiredMetadataRecipesId = new HashSet<short>();

        public FurnaceRecipesService(IRecipeFactory recipeFactory)
        {
            _recipeFactory = recipeFactory;

            InitFurnaceRecipes();
        }

        /// <summary>
        /// Uses the same matching rule as GetSmeltingRecipe, but reports only whether some recipe
        /// accepts the stack.
        /// </summary>
        private bool CheckSourceSlot(ItemStack itemStack)
        {
            foreach (var st in _smeltingList)
            {
                if (!st.Value.CheckMetadata && st.Value.Components[0].Item.Id == itemStack.Item.Id)
                {
                    return true;
                }
                if (st.Value.CheckMetadata && st.Value.Components[0].IsItemEqual(itemStack, true))
                {
                    return true;
                }

            }

            return false;
        }

        public void InitFurnaceRecipes()
        {
            List<IRecipe> furnaceRecipes = _recipeFactory.CreateFurnaceRecipes();

            for (int i = 0; i < furnaceRecipes.Count; i++)
            {
                IRecipe recipe = furnaceRecipes[i];

                // Recipes that set CheckMetadata also record their source item id in the id set.
                if (recipe.CheckMetadata)
                {
                    _requiredMetadataRecipesId.Add(recipe.Components[0].Item.Id);
                }

                _smeltingList.Add(recipe.Components[0], recipe);
            }
        }

        /// <summary>
        /// Scans by the result's item id and returns the description of the first match met, or an
        /// empty string when none matches.
        /// </summary>
        public string GetDescriptionRecipe(short resultItemId)
        {
            foreach (var key in _smeltingList.Keys)
            {
                if (_smeltingList[key].CraftingResult.Item.Id == resultItemId)
                {
                    return _smeltingList[key].Description;
                }
            }
            return string.Empty;
        }

        public ItemStack GetSmeltingResult(ItemStack itemStack)
        {
            IRecipe recipe = GetSmeltingRecipe(itemStack);

            return recipe == null ? null : recipe.CraftingResult;
        }

        /// <summary>
        /// A null stack gives null. Without CheckMetadata, any stack of the same item id matches
        /// whatever its damage value; with it, IsItemEqual decides. The first match in dictionary
        /// enumeration is returned.
        /// </summary>
        public IRecipe GetSmeltingRecipe(ItemStack itemStack)
        {
            if (itemStack == null)
            {
                return null;
            }

            foreach (var st in _smeltingList)
            {
                if (!st.Value.CheckMetadata && st.Value.Components[0].Item.Id == itemStack.Item.Id)
                {
                    return st.Value;
                }
                if (st.Value.CheckMetadata && st.Value.Components[0].IsItemEqual(itemStack, true))
                {
                    return st.Value;
                }
            }

            return null;
        }

        public bool ItemIsSource(ItemStack itemStack)
        {
            return itemStack != null && CheckSourceSlot(itemStack);
        }

        /// <summary>
        /// A null stack counts as zero burn time, which is why ItemIsFuel reports false for it.
        /// </summary>
        public int GetItemBurnTime(ItemStack itemStack)
        {
            return itemStack == null ? 0 : itemStack.Item.FuelTime;
        }

        public bool ItemIsFuel(ItemStack itemStack)
        {
            return GetItemBurnTime(itemStack) > 0;
        }

        /// <summary>
        /// Clears only the recipe table; the returned list passes the factory to the caller to be
        /// released next.
        /// </summary>
        public IList<IReleasable> Release()
        {
            _smeltingList.Clear();

            return new List<IReleasable>
            {
                _recipeFactory
            };
        }
    }
}
