/*
 * Releasable, enumerable factory for list items of type T. CreateListItem builds an item under a
 * parent, and PutAll, PutFirst and PutLast take items back in bulk or by count from either end.
 */
using System.Collections.Generic;
using Planet.Enums.View;
using Uniject.Interface;
using Planet.View.Game.Shared.ListItem;
using Uniject;
using UnityEngine;

namespace Planet.View.Factory
{
    public interface IListItemFactory<T> : IReleasable, IEnumerable<T> where T : IListItem
    {
        int Count { get; }

        /// <summary>
        /// putToTop is false unless passed; the FontType parameter is named unity, which named
        /// arguments must use.
        /// </summary>
        T CreateListItem(
            ITransform parent,
            string name,
            string text,
            object value,
            FontType unity,
            UIScrollView uiScrollView,
            int itemsWidth,
            bool putToTop = false
        );

        void PutAll();

        void PutFirst(int count);

        void PutLast(int count);
    }
}
