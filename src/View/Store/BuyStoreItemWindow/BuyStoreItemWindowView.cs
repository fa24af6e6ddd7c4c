/*
 * Base purchase dialog for exchange store items. Show writes the price string, picks the item's
 * sprite with a fallback, and sets the title and the Buy/Close button labels through the dialog's
 * SetParameters. PriceLabel is protected, so subclasses can overwrite or move it after Show.
 */
using Planet.Enums;
using Planet.Enums.View;
using Planet.Model.Store;
using Planet.Service.Localization;
using Planet.View.Shared.Windows.DialogWindow;
using Planet.View.UIRootInheritor;
using Uniject;
using Uniject.Impl;

namespace Planet.View.Store.BuyStoreItemWindow
{
    internal class BuyStoreItemWindowView : DialogWindowView, IBuyStoreItemWindowView
    {
        [Specify("InnerBackground/IconSprite")]
        private UISprite _iconSprite;

        public BuyStoreItemWindowView([Resource("Prefabs/View/Store/BuyStoreItemWindow", ScenePath = "UI Root/ModalWindowsPanel")] TestableGameObject obj, IUIRootInheritor inheritor, ILocalizationService localizationService) : base(obj, inheritor, localizationService) { }

        [Specify("InnerBackground/PriceLabel")]
        protected UILabel PriceLabel { get; set; }

        [Specify]
        protected override UISprite Background { get; set; }

        public void Show(IExchangeStoreItem exchangeStoreItem)
        {
            PriceLabel.text = exchangeStoreItem.PriceString;

            _iconSprite.spriteName = exchangeStoreItem.Sprite;
            // If the atlas has no sprite with the item's name, the default exchange icon is used
            // instead of a missing sprite.
            if (_iconSprite.atlas.GetSprite(exchangeStoreItem.Sprite) == null)
                _iconSprite.spriteName = DefaultSpriteName;

            SetParameters(exchangeStoreItem.Name,null, LangResources.Store.Buy, LangResources.Windows.Close);
        }

        private const string DefaultSpriteName = "ExchangeItems/Default";
    }
}
