using System;
using System.Collections.Generic;
using Planet.Ads;
using Planet.Model.View.Game.Windows.ListWindows;
using Planet.Service.Localization;
using Planet.Tools.NGUIExtensions;
using Planet.View.Game.Shared.ListItem;
using Planet.View.Game.Windows.ListWindows.ItemsList;
using Uniject;
using Uniject.Impl;

namespace Planet.View.Game.Windows.ListWindows
{
    /// <summary>
    /// Window around a list of items: a title, a back button that closes it like Escape, the list
    /// and one action button under it. Tapping a row is handed to OnItemClicked.
    /// </summary>
    public abstract class ListWindowView<TItem, TModel> : OffsettableView, IListWindowView<TModel>
        where TItem : IListItem
        where TModel : IListWindowViewModel
    {
        [Specify("Background")]
        private UISprite _background;

        [Specify("Background/TopStrip/Label")]
        private UILabel _label;

        [Specify("Background/TopStrip/BackButton")]
        private UIButtonAdv _backButton;

        [Specify("Background/ActionButton")]
        private UIButtonAdv _actionButton;

        protected ListWindowView(TestableGameObject obj, ILocalizationService localizationService)
            : base(obj, localizationService)
        {
            _backButton.Clicked += OnEscapePressed;
            _actionButton.Clicked += OnActionButtonClicked;
        }

        public event Action ActionButtonClicked;

        protected UIButtonAdv ActionButton
        {
            get { return _actionButton; }
        }

        protected UILabel Label
        {
            get { return _label; }
        }

        /// <summary>
        /// The list the window shows; the derived window takes it from its prefab.
        /// </summary>
        protected abstract IItemsList<TItem, TModel> ItemsList { get; }

        public virtual void Initialize(TModel viewModel)
        {
            ItemsList.Clicked -= ItemsListOnClicked;
            ItemsList.Clicked += ItemsListOnClicked;
            ItemsList.Initialize(viewModel);
        }

        public virtual void Refresh()
        {
            ItemsList.Refresh();
        }

        public void ResetPosition()
        {
            ItemsList.ResetPosition();
        }

        public override IList<Uniject.Interface.IReleasable> Release()
        {
            ActionButtonClicked = null;
            var releasables = base.Release();
            releasables.Add(ItemsList);
            return releasables;
        }

        protected override List<OriginalAnchor> GetOriginalAnchors(OffsetDirection offsetDirection)
        {
            return new List<OriginalAnchor> { new OriginalAnchor(_background) };
        }

        /// <summary>
        /// By default a tapped row does nothing more.
        /// </summary>
        protected virtual void OnItemClicked(TItem item)
        {
        }

        private void ItemsListOnClicked(TItem item)
        {
            OnItemClicked(item);
        }

        private void OnActionButtonClicked()
        {
            var handler = ActionButtonClicked;
            if (handler != null) handler();
        }
    }
}
