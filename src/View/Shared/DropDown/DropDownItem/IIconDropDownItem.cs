/*
 * Colour drop-down item with an extra Initialize overload that takes a sprite name in place of the
 * optional label colour.
 */
using Planet.Tools.Pool;
using Planet.View.Game.Shared;
using Uniject;

namespace Planet.View.Shared.DropDown.DropDownItem
{
    public interface IIconDropDownItem<T> : IColorDropDownItem<T>
    {
        void Initialize(ITransform parent, T model, string name, string spriteName);
    }
}
