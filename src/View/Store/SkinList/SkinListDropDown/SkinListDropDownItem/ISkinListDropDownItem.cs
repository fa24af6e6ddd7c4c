/*
 * Colour drop-down item for an exchange store item. Its Initialize adds a purchased amount and a
 * count, both defaulting to -1.
 */
using Planet.Model.Store;
using Planet.Tools.Pool;
using Planet.View.Game.Shared;
using Planet.View.Shared.DropDown.DropDownItem;
using Uniject;

namespace Planet.View.Store.SkinList.SkinListDropDown.SkinListDropDownItem
{
    public interface ISkinListDropDownItem : IColorDropDownItem<IExchangeStoreItem>
    {
        void Initialize(ITransform parent, IExchangeStoreItem model, int purchasedAmount = -1, int count = -1);
    }
}
