/*
 * Base for list-item factories. It wraps one pool of items, takes an item from the top or the
 * regular end, runs its Initialize and returns it. PutAll, PutFirst and PutLast pass straight to
 * the pool, and Count and enumeration are those of the pool. Subclasses override CreateListItem,
 * call the base version and then set extra fields from the value.
 */
namespace Planet.View.Factory
{
    using System.Collections;
    using System.Collections.Generic;

    using Ninject;

    using Planet.Enums.View;
    using Planet.Tools.Pool;
    using Planet.View.Game.Shared.ListItem;

    using Uniject;
    using Uniject.Interface;

    internal abstract class ListItemFactory<T>: IListItemFactory<T> where T:IListItem
    {
        /// <summary>
        /// Left protected so subclasses can resolve their own dependencies from the same kernel.
        /// </summary>
        protected readonly IKernel Kernel;
        
        private readonly GameObjectPool<T> _listItemPool;

        protected ListItemFactory(IKernel kernel)
        {
            Kernel = kernel;
            _listItemPool = new GameObjectPool<T>(Kernel, 5, 40);
        }

        public virtual int Count
        {
            get
            {
                return _listItemPool.Count;
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _listItemPool.GetEnumerator();
        }

        public virtual IEnumerator<T> GetEnumerator()
        {
            return _listItemPool.GetEnumerator();
        }

        /// <summary>
        /// putToTop chooses GetTop over Get. Initialize receives every argument except putToTop, so
        /// the value is also available to subclasses after the base call returns.
        /// </summary>
        public virtual T CreateListItem(ITransform parent, string name, string text, object value, FontType fontType, UIScrollView uiScrollView, int itemsWidth, bool putToTop = false)
        {
            var item = putToTop ? _listItemPool.GetTop() : _listItemPool.Get();
            item.Initialize(parent, name, text, value, fontType, uiScrollView, itemsWidth);
            return item;
        }

        public virtual void PutAll()
        {
            _listItemPool.PutAll();
        }

        public virtual void PutFirst(int count)
        {
            _listItemPool.PutFirst(count);
        }

        public virtual void PutLast(int count)
        {
            _listItemPool.PutLast(count);
        }

        /// <summary>
        /// Hands the pool itself back as the releasable, so releasing the pooled items is left to
        /// the caller.
        /// </summary>
        public IList<IReleasable> Release()
        {
            return new List<IReleasable> { _listItemPool };
        }
    }
}
