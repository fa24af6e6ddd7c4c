/*
 * Stripes drop-down rows. After the base positioning, each item that implements IColorDropDownItem
 * gets the alternate background flag on odd indices (1, 3, 5…) and not on even ones.
 */
using Planet.View.Shared.DropDown.DropDownItem;
using Uniject;

namespace Planet.View.Shared.DropDown
{
    public class ColorDropDown<T> : DropDown<T>
    {
        public ColorDropDown(TestableGameObject obj) : base(obj)
        {
        }

        protected override void InitializeItem(IDropDownItem<T> last, IDropDownItem<T> listDropDownItem, int index)
        {
            base.InitializeItem(last, listDropDownItem, index);
            var item = listDropDownItem as IColorDropDownItem<T>;
            if (item != null)
            {
                item.SetBackgroundColor(index%2 > 0);
            }
        }
    }
}
