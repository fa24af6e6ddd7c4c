/*
 * A clickable options row that shows a PlayerIcon built from a Texture passed to SetValue. Clicks
 * on the icon raise Clicked, disabling the row greys the icon, and both EnableAnimation and
 * StartAnimation turn its animation on.
 */
using Planet.View.Shared.PlayerIcon;
using Uniject;
using Uniject.Impl;
using UnityEngine;

namespace Planet.View.MainMenu.Options.OptionsItem
{
  internal class SkinOptionsItem : ClickableOptionsItem
  {
    [Specify("Value", CreateIfMissing = true)]
    private PlayerIcon _value;


    public SkinOptionsItem(TestableGameObject obj) : base(obj)
    {
      _value.Clicked += ValueOnClicked;
    }


    public override bool Enabled
    {
      get { return base.Enabled; }
      set
      {
        base.Enabled = value;
        _value.SetColor(value ? Color.white : Color.gray);
      }
    }


    private void ValueOnClicked()
    {
      OnClicked();
    }

    public void EnableAnimation()
    {
      _value.SetAnimationState(true);
    }

    public override void SetValue(object value)
    {
      // The value must be a Texture; any other type throws on the cast.
      _value.Initialize((Texture)value);
    }

    public void StartAnimation()
    {
      _value.SetAnimationState(true);
    }
  }
}
