/*
 * A coloured drop-down entry whose model is a plain string, built from the string item prefab.
 */
using Planet.View.Game.Shared;
using Uniject;
using Uniject.Impl;
using Uniject.Interface;

namespace Planet.View.Shared.DropDown.DropDownItem
{
  internal class StringDropDownItem : ColorDropDownItem<string>, IStringDropDownItem
  {
    public StringDropDownItem([Resource("Prefabs/View/Shared/DropDown/StringDropDownItem")] TestableGameObject obj)
      : base(obj)
    {
    }
  }
}
