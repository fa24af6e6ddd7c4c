using System;
using Uniject;

namespace Planet.View.MainMenu.Options.OptionsItem
{
  /// <summary>
  /// Clickable option whose state is shown by its icon; the value is the icon's sprite name.
  /// </summary>
  internal class StateOptionsItem : ClickableOptionsItem
  {
    public StateOptionsItem(TestableGameObject obj) : base(obj)
    {
    }


    public override void SetValue(object value)
    {
      // value must be a sprite name; anything else throws on the cast.
      Icon.spriteName = (String)value;
    }
  }
}
