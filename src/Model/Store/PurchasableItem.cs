/*
 * Plain data holder: an id and availability flag as properties, plus price text, local-currency
 * price and name as public fields.
 */
namespace Planet.Model.Store
{
    public class PurchasableItem
    {
        public string Id { get; set; }
        public bool AvailableToPurchase { get; set; }
        public string localizedPriceString;
        public decimal priceInLocalCurrency;
        public string name;
    }
}
