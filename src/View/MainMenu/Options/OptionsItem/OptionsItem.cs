/*
 * Base class for the options menu rows: an icon and a label tinted together. They are white when
 * enabled, grey when disabled and green while highlighted. Subclasses decide how SetValue displays
 * a value.
 */
using System;
using Planet.Tools;
using static Planet.Tools.Extensions.TestableComponentExtensions;
using Planet.View.Shared.PlayerIcon;
using Uniject;
using Uniject.Impl;
using UnityEngine;

namespace Planet.View.MainMenu.Options.OptionsItem
{
  public abstract class OptionsItem : TestableComponent
  {
    protected readonly Color DisabledColor = new Color(0.5f, 0.5f, 0.5f, 1f);
    protected readonly Color EnabledColor = new Color(1f, 1f, 1f, 1f);

    protected readonly Color HighlightedColor = new Color(0f, 1f, 0f, 1f);

    [Specify]
    private UISprite _icon;

    [Specify("Label")]
    private UILabel _label;

    private Boolean _enabled = true;

    private Boolean _isHighlighted;


    protected OptionsItem(TestableGameObject obj) : base(obj)
    {
    }

    public virtual Boolean Enabled
    {
      get { return _enabled; }
      set
      {
        _enabled = value;
        // Setting Enabled recolours the row at once, replacing the highlight colour even while
        // Highlighted is still true.
        var color = value ? EnabledColor : DisabledColor;
        SetColor(color);
      }
    }

    public Boolean Highlighted
    {
      set
      {
        // Assigning the same state again does nothing.
        if ( _isHighlighted == value ) return;
        _isHighlighted = value;
        if ( value ) SetColor(HighlightedColor);
        else
        {
          // Removing the highlight restores the colour that matches the current enabled state.
          var color = _enabled ? EnabledColor : DisabledColor;
          SetColor(color);
        }
      }
    }

    public UISprite Icon { get { return _icon; } }

    protected UILabel Label { get { return _label; } }

    /// <summary>
    /// Subclasses override this to resize their click area after the text changes.
    /// </summary>
    public virtual String Name
    {
      get { return Label.text; }
      set { Label.text = value; }
    }

    public abstract void SetValue(object value);

    private void SetColor(Color @color)
    {
      Icon.color = @color;
      Label.color = @color;
    }
  }
}
