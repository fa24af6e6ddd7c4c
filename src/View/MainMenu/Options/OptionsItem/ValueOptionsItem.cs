using System;
using Planet.Enums;
using Uniject;
using Uniject.Impl;

namespace Planet.View.MainMenu.Options.OptionsItem
{
  /// <summary>
  /// Clickable option that shows its current value: yes or no for a switch, the text itself for
  /// anything else.
  /// </summary>
  internal class ValueOptionsItem : ClickableOptionsItem
  {
    [Specify("Value")]
    private UILabel _value;


    public ValueOptionsItem(TestableGameObject obj) : base(obj)
    {
    }


    public override void SetValue(object value)
    {
      if ( value is Boolean )
      {
        _value.text = (Boolean)value ? LangResources.Common.Yes : LangResources.Common.No;
      }
      else
      {
        _value.text = value == null ? String.Empty : value.ToString();
      }
    }
  }
}
