/*
 * A drop-down entry with an icon sprite. Its Initialize overload sets the model, name and sprite
 * name but passes no label colour, so the prefab's colour stays.
 */
using Uniject;
using Uniject.Impl;

namespace Planet.View.Shared.DropDown.DropDownItem
{
  internal abstract class IconDropDownItem<T> : ColorDropDownItem<T>, IIconDropDownItem<T>
  {
    [Specify("Icon")]
    private UISprite _icon;

    protected IconDropDownItem(TestableGameObject obj) : base(obj)
    {
    }

    protected UISprite Icon
    {
      get { return _icon; }
    }

    public virtual void Initialize(ITransform parent, T model, string name, string spriteName)
    {
      base.Initialize(parent, model, name);
      _icon.spriteName = spriteName;
    }
  }
}
