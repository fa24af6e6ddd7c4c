/*
 * A clickable options row whose SetValue takes a bool. True shows the selection sprite with an
 * empty value label; false hides it and shows the current-texture-pack text.
 */
using Planet.Enums;
using Uniject;
using Uniject.Impl;

namespace Planet.View.MainMenu.Options.OptionsItem
{
  internal class SelectableOptionsItem : ClickableOptionsItem
  {
    [Specify("Value")]
    private UILabel _label;

    [Specify("Value/Selection")]
    private UISprite _selection;


    public SelectableOptionsItem(TestableGameObject obj) : base(obj)
    {
    }


    public override void SetValue(object value)
    {
      var isEnabled = (bool)value;
      _selection.enabled = isEnabled;
      _label.text = isEnabled ? string.Empty : LangResources.Options.CurrentTexturePack;
    }
  }
}
