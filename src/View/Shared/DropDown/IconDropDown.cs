/*
 * A coloured drop-down that also shows an icon. Update sets the sprite name, then passes the model
 * and name to the base Update.
 */
using System;
using Planet.View.Shared.DropDown.DropDownItem;
using Uniject;
using Uniject.Impl;

namespace Planet.View.Shared.DropDown
{
  public class IconDropDown<T> : ColorDropDown<T>
  {
    [Specify("Icon")]
    private UISprite _icon;


    public IconDropDown(TestableGameObject obj) : base(obj)
    {
    }


    public void Update(T model, String sprite, String name)
    {
      _icon.spriteName = sprite;
      Update(model, name);
    }
  }
}
