/*
 * Pooled list row for a reward store item that shows its name, icon and revenue amount; a button
 * click raises Clicked with the bound model. The pool hooks toggle Enabled. Putting a row back in
 * the pool drops every Clicked subscriber, so a reused row never notifies handlers from its
 * previous use.
 */
using System;

using Planet.Model.Store;
using Planet.Tools.NGUIExtensions;
using Planet.View.Game.Shared;

using Uniject;
using Uniject.Impl;

namespace Planet.View.Store.RewardItem
{
    internal class RewardStoreItemView : RuntimeInstantiatedItem, IRewardStoreItemView
    {
        [Specify]
        private UISprite _background;

        [Specify]
        private UIButtonAdv _button;

        [Specify("Background/Icon")]
        private UISprite _icon;

        [Specify("NameLabel")]
        private UILabel _nameLabel;

        [Specify("Revenue/Label")]
        private UILabel _revenueLabel;

        public RewardStoreItemView([Resource("Prefabs/View/Store/RewardStoreItem")] TestableGameObject obj) : base(obj)
        {
            _button.Clicked += ButtonOnClicked;
        }

        public event Action<IRewardStoreItem> Clicked;

        public int Height { get { return _background.height; } }

        public IRewardStoreItem StoreItem { get; private set; }

        public void OnGetFromPool()
        {
            Enabled = true;
        }

        public void OnPutToPool()
        {
            Clicked = null;
            Enabled = false;
        }

        public void Initialize(ITransform parent, IRewardStoreItem model)
        {
            // The base receives the parent and the model's Id as a string before the labels and
            // sprite are filled in.
            Initialize(parent, model.Id.ToString());

            _nameLabel.text = model.Name;

            // Stored so that a click can report which reward was chosen.
            StoreItem = model;
            _icon.spriteName = model.Sprite;
            _revenueLabel.text = model.RevenueAmount.ToString();
        }

        private void ButtonOnClicked()
        {
            OnClicked();
        }

        /// <summary>
        /// This is virtual so subclasses can change how a click is reported; the handler is copied
        /// to a local variable before the null check.
        /// </summary>
        protected virtual void OnClicked()
        {
            var handler = Clicked;
            if (handler != null) handler.Invoke(StoreItem);
        }
    }
}
