using Planet.Model.Store;
using Planet.View.Shared.DropDown.DropDownItem;

using Uniject;
using Uniject.Impl;

namespace Planet.View.Store.SkinList.SkinListDropDown.SkinListDropDownItem
{
    /// <summary>
    /// A drop-down entry for an exchange store item that can also show how much of a set has been
    /// purchased.
    /// </summary>
    internal class SkinListDropDownItem : IconDropDownItem<IExchangeStoreItem>, ISkinListDropDownItem
    {
        [Specify("PurchasedAmount")]
        private UILabel _purchasedAmount;

        [Specify("PurchasedIcon")]
        private UISprite _purchasedIcon;

        public SkinListDropDownItem([Resource("Prefabs/View/Store/SkinList/SkinListDropDownItem")] TestableGameObject obj) : base(obj) { }

        public override void OnGetFromPool()
        {
            base.OnGetFromPool();

            // Both markers start hidden on reuse, so a pooled entry never keeps the previous
            // item's indicator.
            _purchasedIcon.enabled = false;
            _purchasedAmount.enabled = false;
        }

        public void Initialize(ITransform parent, IExchangeStoreItem model, int purchasedAmount = -1, int count = -1)
        {
            Initialize(parent, model, model.Name, model.Sprite);

            // With the -1 defaults, or any non-positive value, no marker is shown; when
            // purchasedAmount equals count the icon appears, otherwise a ratio such as 2/5 is
            // displayed.
            if(purchasedAmount > 0 && count > 0)
            {
                if(purchasedAmount == count)
                    _purchasedIcon.enabled = true;
                else
                {
                    _purchasedAmount.text = string.Format("{0}/{1}",purchasedAmount,count);
                    _purchasedAmount.enabled = true;
                }
            }
        }
    }
}
