using System;
using System.Collections.Generic;
using Planet.Enums.View;
using Planet.Model.View.Game.Windows.ListWindows;
using Planet.Tools;
using Planet.Tools.Extensions;
using Planet.View.Factory;
using Planet.View.Game.Shared.ListItem;
using Uniject;
using Uniject.Impl;
using Uniject.Interface;

namespace Planet.View.Game.Windows.ListWindows.ItemsList
{
    /// <summary>
    /// Scrolled list of pooled items built from a view model, each row under the one before. The
    /// model's rows are counted in pages of PageSize: the skip count is the number of pages the
    /// list starts after (0 for the top, all pages for the end) and the remainder is how many rows
    /// the last page holds.
    /// </summary>
    internal abstract class ItemsList<TItem, TModel> : TestableComponent, IItemsList<TItem, TModel>
        where TItem : IListItem
        where TModel : IListWindowViewModel
    {
        protected const int PageSize = 25;

        [Specify("ScrollView")]
        protected UIScrollView ScrollView;

        [Specify("Background")]
        protected UIWidget Background;

        [Specify("ScrollBar")]
        private UIWidget _scrollBar;

        private readonly IListItemFactory<TItem> _listItemFactory;
        private readonly List<TItem> _items = new List<TItem>();
        private readonly ITransform _itemsParent;

        // Paging state; protected so lists can tell where the newest rows went.
        protected int _skipCount;
        protected int _remainder;

        protected ItemsList(TestableGameObject obj, IListItemFactory<TItem> listItemFactory) : base(obj)
        {
            _listItemFactory = listItemFactory;
            _itemsParent = new UnityTransform(ScrollView.gameObject);
        }

        public event Action AllItemsLoaded;

        public event Action<TItem> Clicked;

        public TModel Model { get; private set; }

        /// <summary>
        /// Width the items take: the background less the scroll bar.
        /// </summary>
        protected int ItemsWidth
        {
            get { return Background.width - ScrollbarWidth; }
        }

        protected int ScrollbarWidth
        {
            get { return _scrollBar.width; }
        }

        /// <summary>
        /// Pages to skip when a model is first shown; 0 starts at the top.
        /// </summary>
        protected virtual int DefaultSkipCount
        {
            get { return 0; }
        }

        /// <summary>
        /// Fonts the rows are written in; players' own text needs the font with every glyph.
        /// </summary>
        protected virtual FontType FontType
        {
            get { return FontType.Unity; }
        }

        public virtual void Initialize(TModel viewModel, bool resetPosition = true)
        {
            Model = viewModel;
            Model.Reset();
            PutAll();
            _skipCount = DefaultSkipCount;
            CalculateParameters();
            foreach (Couple<string, object> item in Model.Items)
            {
                AddBottomItems(item);
            }
            if (resetPosition)
            {
                ResetPosition();
            }
            OnAllItemsLoaded();
        }

        public virtual void PutAll()
        {
            _items.Clear();
            _listItemFactory.PutAll();
        }

        /// <summary>
        /// Builds the rows anew from the current model, keeping the scroll position.
        /// </summary>
        public void Refresh()
        {
            if (Model != null)
            {
                Initialize(Model, false);
            }
        }

        public virtual void ResetModel()
        {
            if (Model != null)
            {
                Model.Reset();
            }
            PutAll();
            _skipCount = 0;
            _remainder = 0;
        }

        public void ResetPosition()
        {
            ScrollView.ResetPosition();
        }

        public virtual IList<IReleasable> Release()
        {
            PutAll();
            AllItemsLoaded = null;
            Clicked = null;
            return new List<IReleasable> { _listItemFactory };
        }

        /// <summary>
        /// Takes an item from the pool for a model row and lays it out; putToTop puts it first.
        /// </summary>
        protected virtual TItem CreateItem(Couple<string, object> item, bool putToTop)
        {
            TItem listItem = _listItemFactory.CreateListItem(_itemsParent, _items.Count.ToString(), item.First, item.Second, FontType,
                ScrollView, ItemsWidth, putToTop);
            if (putToTop)
            {
                if (_items.Count > 0)
                {
                    listItem.SetBefore(_items[0]);
                }
                _items.Insert(0, listItem);
            }
            else
            {
                if (_items.Count > 0)
                {
                    listItem.SetAfter(_items[_items.Count - 1]);
                }
                _items.Add(listItem);
            }
            SubscribeListItem(listItem);
            SetItemLocalPosition(listItem);
            return listItem;
        }

        /// <summary>
        /// Sends the first count items back to the pool.
        /// </summary>
        protected virtual void PutFirst(int count)
        {
            _items.RemoveRange(0, Math.Min(count, _items.Count));
            _listItemFactory.PutFirst(count);
        }

        /// <summary>
        /// Sends the last count items back to the pool.
        /// </summary>
        protected virtual void PutLast(int count)
        {
            count = Math.Min(count, _items.Count);
            _items.RemoveRange(_items.Count - count, count);
            _listItemFactory.PutLast(count);
        }

        /// <summary>
        /// By default a tapped row is reported through Clicked.
        /// </summary>
        protected virtual void SubscribeListItem(TItem listItem)
        {
            listItem.Clicked += ListItemOnClicked;
        }

        /// <summary>
        /// By default rows start at the left edge of the list.
        /// </summary>
        protected virtual void SetItemLocalPosition(TItem listItem)
        {
            listItem.SetLocalPosition(0f);
        }

        protected void AddBottomItems(params Couple<string, object>[] items)
        {
            foreach (Couple<string, object> item in items)
            {
                if (Model.IsValid(item.Second))
                {
                    CreateItem(item, false);
                }
            }
        }

        /// <summary>
        /// Shows the whole model again from its last page, scrolled to the newest row.
        /// </summary>
        protected void ScrollToBottom()
        {
            Model.Reset();
            PutAll();
            _skipCount = DefaultSkipCount;
            foreach (Couple<string, object> item in Model.Items)
            {
                AddBottomItems(item);
            }
            // The scroll view lays its content out by its content pivot, which a list that starts
            // at the end sets to the bottom.
            ResetPosition();
            OnAllItemsLoaded();
        }

        /// <summary>
        /// Works the paging state out from the model's row count.
        /// </summary>
        protected void CalculateParameters()
        {
            int count = Model.Items.Count;
            _remainder = count % PageSize;
            _skipCount = Math.Min(_skipCount, (count + PageSize - 1) / PageSize);
        }

        private void ListItemOnClicked(IListItem listItem)
        {
            if (Clicked != null)
            {
                Clicked((TItem) listItem);
            }
        }

        private void OnAllItemsLoaded()
        {
            if (AllItemsLoaded != null)
            {
                AllItemsLoaded();
            }
        }
    }
}
