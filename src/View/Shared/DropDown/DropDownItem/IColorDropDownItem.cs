/*
 * Drop-down item whose background colour is set from an isLight flag.
 */
using Planet.Tools.Pool;
using Planet.View.Game.Shared;
using UnityEngine;

namespace Planet.View.Shared.DropDown.DropDownItem
{
    public interface IColorDropDownItem<T> : IDropDownItem<T>
    {
        void SetBackgroundColor(bool isLight);
    }
}
