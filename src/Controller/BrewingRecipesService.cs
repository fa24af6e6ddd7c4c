using System.Collections.Generic;
using System.Linq;
using Planet.Model.Map.Item;

namespace Planet.Controller
{

    public interface IBrewingRecipesService
    {

        /// <summary>
        /// Возвращает создается ли текущий рецепт зельеварения.
        /// </summary>
        bool CheckBrewingPossible(ItemStack ingredient, ItemStack potionBase);

        /// <summary>
        /// Возвращает предмет получаемый из зельеварния.
        /// </summary>
        /// <param name="ingredient"> Ингредиент, используемый при зельеварении. </param>
        /// <param name="potionBase"> Предмет, используемый при зельеварении</param>
        ItemStack GetBrewingResult(ItemStack ingredient, ItemStack potionBase);
    }

    /// <summary>
    /// Holds brewing recipes keyed by ingredient. Every potion recipe added in the constructor also
    /// gets a matching splash recipe.
    /// </summary>
    public class BrewingRecipesService : IBrewingRecipesService
    {
        private readonly IItemStackFactory _itemStackFactory;
        /// <summary>
        /// Maps an ingredient key to every recipe that uses it. A lookup then picks one of those
        /// recipes by checking whether it contains the base key.
        /// </summary>
        private readonly Dictionary<ItemKey, List<BrewingRecipe>> _recipesCache = new Dictionary<ItemKey, List<BrewingRecipe>>();
        private readonly List<BrewingRecipe> _recipes = new List<BrewingRecipe>();


        public BrewingRecipesService(IItemStackFactory itemStackFactory)
        {
            _itemStackFactory = itemStackFactory;
            AddRecipe(new ItemKey { Id = 372 }, 0, 16); // Влияние ада

            AddRecipe(new ItemKey { Id = 375 }, 0, 8192); // паутинные глаза
            AddRecipe(new ItemKey { Id = 377 }, 0, 8192); // Порох
            AddRecipe(new ItemKey { Id = 370 }, 0, 8192); // Слезы ее

            AddRecipe(new ItemKey { Id = 331 }, 0, 8192); // Редстоун
            AddRecipe(new ItemKey { Id = 382 }, 0, 8192); // Блестящая дыня
            AddRecipe(new ItemKey { Id = 414 }, 0, 8192); // Тухлая плоть

            AddRecipe(new ItemKey { Id = 353 }, 0, 8192); // Сахар
            AddRecipe(new ItemKey { Id = 378 }, 0, 8192); // Магмовый крем
            AddRecipe(new ItemKey { Id = 348 }, 0, 32); // Светопыль

            AddRecipe(new ItemKey { Id = 376 }, 0, 8200); // Поедающий
            AddRecipe(new ItemKey { Id = 331 }, 8200, 8264); // Удлиненный поедающий
            AddRecipe(new ItemKey { Id = 396 }, 16, 8198); // Золотая морковь

            AddRecipe(new ItemKey { Id = 331 }, 8198, 8262); // Удлиненный Огнестойкости
            AddRecipe(new ItemKey { Id = 376 }, 8198, 8206); // Чародейский Огнестойкости
            AddRecipe(new ItemKey { Id = 376 }, 8262, 8270); // Чародейский удлиненного огнестойкости

            AddRecipe(new ItemKey { Id = 378 }, 16, 8195); // Огнестойкости
            AddRecipe(new ItemKey { Id = 331 }, 8195, 8259); // Удлиненный огнестойкости

            AddRecipe(new ItemKey { Id = 414 }, 16, 8203); // Здоровья
            AddRecipe(new ItemKey { Id = 348 }, 8203, 8235); // Еще выше

            AddRecipe(new ItemKey { Id = 331 }, 8203, 8267); // Удлиненный здоровья
            AddRecipe(new ItemKey { Id = 376 }, 8203, 8202); // Чародейский здоровья
            AddRecipe(new ItemKey { Id = 376 }, 8267, 8266); // Чародейский удлиненного здоровья

            AddRecipe(new ItemKey { Id = 376 }, 8194, 8202);
            AddRecipe(new ItemKey { Id = 376 }, 8258, 8266);
            AddRecipe(new ItemKey { Id = 353 }, 16, 8194); // Силы
            AddRecipe(new ItemKey { Id = 348 }, 8194, 8226); // Еще сильнее

            AddRecipe(new ItemKey { Id = 331 }, 8194, 8258); // Удлиненный сила

            AddRecipe(new ItemKey { Id = 349, Metadata = 3 }, 16, 8205); // Лечение
            AddRecipe(new ItemKey { Id = 331 }, 8205, 8269); // Удлиненный лечения

            AddRecipe(new ItemKey { Id = 382 }, 16, 8197); // Регидтрации
            AddRecipe(new ItemKey { Id = 348 }, 8197, 8229); // Еще регенератии
            AddRecipe(new ItemKey { Id = 376 }, 8197, 8204); // чародейский регенератия

            AddRecipe(new ItemKey { Id = 376 }, 8229, 8236);

            AddRecipe(new ItemKey { Id = 376 }, 8196, 8204);
            AddRecipe(new ItemKey { Id = 376 }, 8228, 8236);
            AddRecipe(new ItemKey { Id = 375 }, 16, 8196); // Яда
            AddRecipe(new ItemKey { Id = 348 }, 8196, 8228); // Еще регенератии

            AddRecipe(new ItemKey { Id = 331 }, 8196, 8260); // Удлиненный регенератия

            AddRecipe(new ItemKey { Id = 370 }, 16, 8193); // Прыгучести
            AddRecipe(new ItemKey { Id = 348 }, 8193, 8225); // Выше! Еще прыгучести!

            AddRecipe(new ItemKey { Id = 331 }, 8193, 8257); // Удлиненный Прыгучести

            AddRecipe(new ItemKey { Id = 377 }, 16, 8201); // Скорости
            AddRecipe(new ItemKey { Id = 348 }, 8201, 8233); // Еще скорости!

            AddRecipe(new ItemKey { Id = 331 }, 8201, 8265); // Удлиненный Скорости

            // The count is read once before the loop, so splash recipes added inside the loop are
            // not visited again. Only the potion recipes above get splash versions.
            for (int i = _recipes.Count, x = 0; x < i; x++)
            {
                // The splash recipe uses the potion recipe's result as its base and turns that
                // metadata into the splash item. For example, result 8203 becomes base 8203 with
                // splash result 8203.
                AddSplashRecipe(_recipes[x].Result.Metadata, _recipes[x].Result.Metadata);
            }
        }

        public bool CheckBrewingPossible(ItemStack ingredient, ItemStack potionBase)
        {
            // Metadata comes from ItemDamage and must match exactly. The recipe with Id 349 and
            // Metadata 3 only matches a stack whose damage is 3.
            var key = new ItemKey { Id = ingredient.Item.Id, Metadata = ingredient.ItemDamage };
            var basekey = new ItemKey { Id = potionBase.Item.Id, Metadata = potionBase.ItemDamage };
            // This depends on ItemKey value equality over Id and Metadata. A new key with the same
            // fields finds the stored one.
            return _recipesCache.ContainsKey(key) && _recipesCache[key].Any(recipe => recipe.Ingredients.Contains(basekey));
        }

        public ItemStack GetBrewingResult(ItemStack ingredient, ItemStack potionBase)
        {
            var key = new ItemKey { Id = ingredient.Item.Id, Metadata = ingredient.ItemDamage };
            var basekey = new ItemKey { Id = potionBase.Item.Id, Metadata = potionBase.ItemDamage };
            if (_recipesCache.ContainsKey(key) && _recipesCache[key].Any(recipe => recipe.Ingredients.Contains(basekey)))
            {
                // Several recipes under one ingredient can share a base. All splash recipes share
                // ingredient 289, and some of them have the same base. In that case the recipe added
                // first wins.
                BrewingRecipe recipe = _recipesCache[key].First(x => x.Ingredients.Contains(basekey));
                ItemKey itemKey = recipe.Result;
                // The result is always a single item.
                return _itemStackFactory.CreateItemStack(itemKey.Id, 1, itemKey.Metadata, 0);
            }
            // Returns null when there is no recipe for this ingredient and base, so callers must
            // check for it.
            return null;
        }

        /// <summary>
        /// Both the base and the result always use Id 373 and differ only by metadata.
        /// </summary>
        protected void AddRecipe(ItemKey ingredient, int basePotion, int result)
        {
            var basePotionKey = new ItemKey { Id = 373, Metadata = basePotion };
            var resultPotionKey = new ItemKey { Id = 373, Metadata = result };
            if (!_recipesCache.ContainsKey(ingredient))
            {
                _recipesCache[ingredient] = new List<BrewingRecipe>();
            }
            _recipes.Add(new BrewingRecipe(ingredient, basePotionKey, resultPotionKey));
            // The cache stores a copy of the struct, but that copy shares the same Ingredients set
            // as the entry in _recipes.
            _recipesCache[ingredient].Add(_recipes[_recipes.Count - 1]);
        }

        protected void AddSplashRecipe(int basePotion, int result)
        {
            var ingredient = new ItemKey { Id = 289, Metadata = 0 };
            var basePotionKey = new ItemKey { Id = 373, Metadata = basePotion };
            var resultPotionKey = new ItemKey { Id = 438, Metadata = result };
            if (!_recipesCache.ContainsKey(ingredient))
            {
                _recipesCache[ingredient] = new List<BrewingRecipe>();
            }
            _recipes.Add(new BrewingRecipe(ingredient, basePotionKey, resultPotionKey));
            _recipesCache[ingredient].Add(_recipes[_recipes.Count - 1]);
        }

        /// <summary>
        /// Ingredients holds both the ingredient and the base, so a single Contains call can test
        /// either one.
        /// </summary>
        public struct BrewingRecipe
        {
            public HashSet<ItemKey> Ingredients;
            public ItemKey Result;
            public ItemKey BasePotion;

            public BrewingRecipe(ItemKey ingredient, ItemKey basePotion, ItemKey result)
            {
                Ingredients = new HashSet<ItemKey> { ingredient, basePotion };
                BasePotion = basePotion;
                Result = result;
            }
        }

        public struct ItemKey
        {
            public int Id;
            public int Metadata;

            /// <summary>
            /// Metadata defaults to 0. Object initializers that set only Id also leave Metadata at
            /// 0.
            /// </summary>
            public ItemKey(int id, int metadata = 0)
            {
                Id = id;
                Metadata = metadata;
            }
        }
    }
}
