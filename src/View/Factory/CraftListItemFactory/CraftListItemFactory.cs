/*
 * Builds the rows of the crafting list from three pools: category headers, items and sub-items.
 * Every row handed out is also recorded in ItemsByCategory under its recipe's category. The
 * indexer and the enumerator walk that dictionary as one flattened sequence. A row freshly created
 * by its pool gets a tool button once, and reused rows keep theirs. ClearItems returns every row
 * to the pools; Release drops all references, after which the factory cannot be used.
 */
namespace Planet.View.Factory.CraftListItemFactory
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    using Ninject;

    using Planet.Enums;
    using Planet.Model.Atlas;
    using Planet.Model.Craft;
    using Planet.Model.Inventory;
    using Planet.Service.Localization;
    using Planet.Tools.Extensions;
    using Planet.Tools.Pool;
    using Planet.View.Game.Toolbox.CraftWindow.Components.CraftListItem;
    using Planet.View.Shared.ToolButton;

    using UnityEngine;

    using Uniject;
    using Uniject.Interface;

    internal class CraftListItemFactory: ICraftListItemFactory
    {
        private readonly IAtlasResources _atlasResources;
        private readonly IToolButtonFactory _toolButtonFactory;
        private readonly ILocalizationService _localizationService;
        private GameObjectPool<ICategoryCraftListItem> _categoryListItemPool;
        private GameObjectPool<ICraftListItem> _listItemPool;
        private GameObjectPool<ICraftListSubItem> _listSubItemPool;

        public CraftListItemFactory(IKernel kernel, IAtlasResources atlasResources, IToolButtonFactory toolButtonFactory, ILocalizationService localizationService)
        {
            _atlasResources = atlasResources;
            _toolButtonFactory = toolButtonFactory;
            _localizationService = localizationService;

            _listItemPool = new GameObjectPool<ICraftListItem>(kernel, 0, 20);
            _categoryListItemPool = new GameObjectPool<ICategoryCraftListItem>(kernel, 0, 20);
            _listSubItemPool = new GameObjectPool<ICraftListSubItem>(kernel, 0, 150);

            ItemsByCategory = new Dictionary<ItemCategory, List<ICraftListItem>>(20);
        }

        /// <summary>
        /// Counts across all categories in the dictionary's enumeration order. For example, with 2
        /// items in the first list and 3 in the second, key 3 is the second item of the second
        /// list. Each access walks from the start. A key out of range makes ElementAt throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        public ICraftListItem this[int key] {
            get
            {
                return ItemsByCategory.SelectMany(r => r.Value).ElementAt(key);
            }
        }

        public Dictionary<ItemCategory, List<ICraftListItem>> ItemsByCategory { get; private set; }
        /// <summary>
        /// Counts categories, not rows, so it differs from the number of rows the indexer and
        /// enumerator reach.
        /// </summary>
        public int Length { get { return ItemsByCategory.Count; } }

        /// <summary>
        /// Rows returned earlier go back to their pools and can be handed out again, so callers
        /// should not keep them.
        /// </summary>
        public void ClearItems()
        {
            _listItemPool.PutAll();
            _categoryListItemPool.PutAll();
            _listSubItemPool.PutAll();

            ItemsByCategory.Clear();
        }

        public ICategoryCraftListItem CreateCategoryCraftListItem(ITransform parent, string name, IRecipe recipe, int size, UIScrollView uiScrollView)
        {
            bool isNewlyCreated;
            // isNewlyCreated tells AddNewItem whether the row still needs its tool button.
            var listItem = _categoryListItemPool.Get(out isNewlyCreated);
            AddNewItem(recipe.ItemCategory, listItem, isNewlyCreated);

            listItem.Initialize(recipe, _atlasResources.NGUIAtlas, size, parent, name, uiScrollView, _localizationService.LabelFontType);

            return listItem;
        }

        public ICraftListItem CreateCraftListItem(ITransform parent, string name, int itemCount, IRecipe recipe, bool canBeCrafted, int size, UIScrollView uiScrollView)
        {
            bool isNewlyCreated;
            var listItem = _listItemPool.Get(out isNewlyCreated);
            AddNewItem(recipe.ItemCategory, listItem, isNewlyCreated);

            listItem.Initialize(recipe, _atlasResources.NGUIAtlas, size, itemCount, canBeCrafted, parent, name, uiScrollView, _localizationService.LabelFontType);

            return listItem;
        }

        public ICraftListSubItem CreateCraftListSubItem(ITransform parent, string name, int itemCount, IRecipe recipe, bool canBeCrafted, int size, UIScrollView uiScrollView, bool isLastItem)
        {
            bool isNewlyCreated;
            var listSubItem = _listSubItemPool.Get(out isNewlyCreated);
            AddNewItem(recipe.ItemCategory, listSubItem, isNewlyCreated);

            listSubItem.Initialize(recipe, _atlasResources.NGUIAtlas, size, itemCount, canBeCrafted, parent, name, uiScrollView, isLastItem, _localizationService.LabelFontType);

            return listSubItem;
        }

        /// <summary>
        /// Always takes from the item pool and always creates a new tool button on slot 0, even for
        /// a reused row. It passes false so AddNewItem does not add a second button, and it files
        /// the row under StubBlocks.
        /// </summary>
        public ICraftListItem CreateDummy(ITransform parent)
        {
            var dummyItem = _listItemPool.Get();
            var dummyToolButton = _toolButtonFactory.CreateToolButton<IToolButton>(dummyItem.Obj.Transform, "ToolButton", new InventorySlot(0));
            dummyItem.SetToolButton(dummyToolButton);
            AddNewItem(ItemCategory.StubBlocks, dummyItem, false);
            return dummyItem;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IEnumerator<ICraftListItem> GetEnumerator()
        {
            return ItemsByCategory.SelectMany(r => r.Value).GetEnumerator();
        }

        /// <summary>
        /// Only nulls the fields; pooled rows are neither returned nor destroyed here. Any later
        /// call on the factory throws NullReferenceException.
        /// </summary>
        public IList<IReleasable> Release()
        {
            ItemsByCategory = null;
            _listItemPool = null;
            _listSubItemPool = null;
            _categoryListItemPool = null;
            return null;
        }

        /// <summary>
        /// A freshly created row gets a tool button, while a reused row keeps its existing one.
        /// Every row has its local position reset to (0, -1, 0). The row is then appended to its
        /// category's list, and the list is created when the category is first used.
        /// </summary>
        private void AddNewItem(ItemCategory itemCategory, ICraftListItem item, bool newlyCreated)
        {
            if(newlyCreated)
            {
                var toolButton = _toolButtonFactory.CreateToolButton<IToolButton>(item.Obj.Transform, "ToolButton", 0);
                item.SetToolButton(toolButton);
            }
            item.SetLocalPosition(new Vector3(0, -1, 0));
            if(ItemsByCategory.ContainsKey(itemCategory))
            {
                ItemsByCategory[itemCategory].Add(item);
            }
            else
            {
                ItemsByCategory.Add(itemCategory, new List<ICraftListItem> { item });
            }
        }
    }
}
