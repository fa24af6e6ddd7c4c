/*
 * Factory for craft list entries, readable by integer key, grouped by ItemCategory, counted by
 * Length and enumerable. It builds regular, category, sub-item and dummy entries under a parent,
 * and ClearItems empties it.
 */
using System.Collections.Generic;
using Planet.Enums;
using Planet.Model.Craft;
using Uniject.Interface;
using Planet.View.Game.Toolbox.CraftWindow.Components.CraftListItem;
using Uniject;

namespace Planet.View.Factory.CraftListItemFactory
{
    public interface ICraftListItemFactory : IReleasable, IEnumerable<ICraftListItem>
    {
        ICraftListItem this[int key] { get; }

        Dictionary<ItemCategory, List<ICraftListItem>> ItemsByCategory { get; }

        int Length { get; }

        void ClearItems();
        
        /// <summary>
        /// Regular entries take an item count, a craftability flag, a size and the scroll view.
        /// Sub-items add isLastItem, and category entries drop the count and craftability.
        /// </summary>
        ICraftListItem CreateCraftListItem(
            ITransform parent,
            string name,
            int itemCount,
            IRecipe recipe,
            bool canBeCrafted,
            int size,
            UIScrollView uiScrollView
        );

        /// <summary>
        /// A dummy entry needs only its parent.
        /// </summary>
        ICraftListItem CreateDummy(ITransform parent);

        ICategoryCraftListItem CreateCategoryCraftListItem(
            ITransform parent,
            string name,
            IRecipe recipe,
            int size,
            UIScrollView uiScrollView
        );

        ICraftListSubItem CreateCraftListSubItem(
            ITransform parent,
            string name,
            int itemCount,
            IRecipe recipe,
            bool canBeCrafted,
            int size,
            UIScrollView uiScrollView,
            bool isLastItem
        );
    }
}
