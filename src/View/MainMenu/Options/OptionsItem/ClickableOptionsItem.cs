/*
 * An options row that raises Clicked when its box collider, sized around the icon and label, is
 * clicked. It does not accept values.
 */
using System;
using Planet.Tools;
using Uniject;
using Uniject.Impl;
using UnityEngine;

namespace Planet.View.MainMenu.Options.OptionsItem
{
  internal class ClickableOptionsItem : OptionsItem
  {
    [Specify]
    private BoxCollider _collider;


    public ClickableOptionsItem(TestableGameObject obj) : base(obj)
    {
      UIEventListener.Get(_collider.gameObject).onClick += go => ItemOnClick();
    }

    public event Action Clicked;

    public override Boolean Enabled
    {
      get { return base.Enabled; }
      set
      {
        // Turning off the collider keeps a disabled row from receiving clicks.
        _collider.enabled = value;
        base.Enabled = value;
      }
    }

    public override String Name
    {
      get { return base.Name; }
      set
      {
        base.Name = value;
        // Example: a label printed 100 wide and a 20x20 icon give a 120x20 box centred at x 50, so
        // it starts at -10, half an icon left of the origin.
        _collider.size = new Vector2(Label.printedSize.x + Icon.width, Icon.height);
        _collider.center = new Vector3(((_collider.size.x*0.5f) - (Icon.width*0.5f)), 0);
      }
    }


    public override void SetValue(object value)
    {
      SLogger.LogError(SLogger.LogComponents.GUI, "This shouldn't be used in ClickableOptionsItem");
    }

    protected virtual void OnClicked()
    {
      var c = Clicked;
      if ( c != null ) c();
    }

    private void ItemOnClick()
    {
      OnClicked();
    }
  }
}
