/*
 * A player icon that also serves as a skin-list tile, with a name, a price, a coin icon and a
 * selection highlight, bound to an exchange store item. Initialize hands the parent and the
 * model's Id string to the base, copies the purchase state, texts and model, and finally draws the
 * skin texture on the icon.
 */
using Planet.Model.Store;
using Planet.View.Entity;
using Planet.View.Shared.PlayerIcon;

using Uniject;
using Uniject.Impl;

using UnityEngine;

namespace Planet.View.Store.SkinList.SkinListItem
{
    internal class SkinListItem : PlayerIcon, ISkinListItem
    {
        [Specify]
        private UISprite _background;

        [Specify("CoinIcon")]
        private UISprite _coinIcon;

        [Specify("NameLabel")]
        private UILabel _nameLabel;

        [Specify("PriceLabel")]
        private UILabel _priceLabel;

        [Specify("Selection")]
        private UISprite _selection;

        public SkinListItem([Resource("Prefabs/View/Store/SkinList/SkinListItem")] TestableGameObject obj, IPlayerBody playerBody) : base(obj, playerBody) { }

        public IExchangeStoreItem Model { get; private set; }

        public bool Purchased
        {
            // Purchased is kept as the price label's visibility: setting it to true hides both the
            // price and the coin icon, and reading it returns true whenever the price label is
            // disabled.
            get { return _priceLabel.enabled == false; }
            set { _coinIcon.enabled = _priceLabel.enabled = value == false; }
        }

        public bool Selected
        {
            get { return _selection.enabled; }
            set { _selection.enabled = value; }
        }

        /// <summary>
        /// The background widget's size drives tile spacing and scroll centering in the list view.
        /// </summary>
        public UIWidget Widget { get { return _background; } }
        public int Width { get { return _background.width; } }

        public void Initialize(ITransform parent, Texture skinTexture, IExchangeStoreItem model)
        {
            Initialize(parent, model.Id.ToString());

            Purchased = model.Purchased;
            _nameLabel.text = model.Name;
            _priceLabel.text = model.PriceString;

            Model = model;

            Initialize(skinTexture);
        }
    }
}
