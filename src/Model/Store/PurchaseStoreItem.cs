/*
 * Builds a coin-purchase store entry from a server product record and a Unity IAP Product. The
 * constructor settles its price text, numeric price, SKU and sprite path. SetBonusAmount takes a
 * ratio and stores a percentage bonus derived from RevenueAmount and Price.
 */
using System;
using System.Globalization;
using Planet.Enums;
using Planet.Enums.Store;
using Planet.Tools;
using protocol;
using UnityEngine;
using UnityEngine.Purchasing;

namespace Planet.Model.Store
{
    internal class PurchaseStoreItem : StoreItem, IPurchaseStoreItem
    {
        private readonly string _priceString;

        public PurchaseStoreItem(pInapp product, Product purchasableItem)
            : base(product.id, null, product.revenue_amount)
        {
            Sprite = string.Format("PurchaseItems/{0}", product.price_string);
            IsVisible = product.is_visible;
            Sku = purchasableItem.definition.id;

            var metadata = purchasableItem.metadata;
            // The store's localized text wins; a null or empty localized string falls back to the
            // server's price_string.
            _priceString = !String.IsNullOrEmpty(metadata.localizedPriceString)
                ? metadata.localizedPriceString
                : product.price_string;

            // Price comes from the numeric localized price when it is nonzero, otherwise from
            // parsing the price text as currency in the current culture. A parse failure is logged
            // and leaves Price at 0, so the server price below is used.
            try
            {
                Price = metadata.localizedPrice != 0
                    ? Convert.ToSingle(metadata.localizedPrice)
                    : Single.Parse(_priceString, NumberStyles.Currency,
                        CultureInfo.CurrentCulture);
            }
            catch (Exception ex)
            {
                SLogger.LogError(SLogger.LogComponents.Store, "Initial string: " + _priceString);
                SLogger.LogException(SLogger.LogComponents.Store, ex);
            }

            if (Math.Abs(Price) < float.Epsilon)
            {
                Price = (float) product.price;
            }

            // The tags are added only after Price has been parsed, so they never reach the parser.
            if (Constants.IsUndergroundBuild)
            {
                _priceString = string.Format("[s]{0}[/s]", _priceString);
            }
        }

        public int BonusAmount { get; private set; }

        public bool IsVisible { get; private set; }

        public float Price { get; private set; }

        public string Sku { get; private set; }

        public override string Name
        {
            get { return string.Format("{0} {1}", RevenueAmount, LangResources.Store.Coins); }
        }

        public override string PriceString
        {
            get { return _priceString; }
        }

        public override StoreItemType StoreItemType
        {
            get { return StoreItemType.Puchase; }
        }

        /// <summary>
        /// Stores the coins beyond Price*ratio as a percentage of Price*ratio. Example:
        /// RevenueAmount 150, Price 1 and ratio 100 give 50 surplus coins and a bonus of 50. A
        /// result of 49 becomes 50, because 49+1 is a multiple of ten. If there is no surplus,
        /// BonusAmount is left unchanged.
        /// </summary>
        public void SetBonusAmount(float ratio)
        {
            var priceForCoin = RevenueAmount - Price * ratio;

            if (priceForCoin > 0.001f)
            {
                var c = MathU.CeilToInt(priceForCoin / (Price * ratio) * 100);

                var c1 = c + 1;

                BonusAmount = c1 % 10 == 0 ? c1 : c;
            }
        }
    }
}
