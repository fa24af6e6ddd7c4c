/*
 * A drop-down item that switches its background between a fixed light grey and the dark colour the
 * prefab's background had when the item was constructed.
 */
using System;
using Uniject;
using Uniject.Impl;
using UnityEngine;

namespace Planet.View.Shared.DropDown.DropDownItem
{
  internal abstract class ColorDropDownItem<T> : DropDownItem<T>, IColorDropDownItem<T>
  {
    private readonly Color _darkColor;
    private readonly Color _lightColor = new Color(0.4f, 0.4f, 0.4f);


    protected ColorDropDownItem(TestableGameObject obj) : base(obj)
    {
      _darkColor = BackgroundColor;
    }

    public virtual void SetBackgroundColor(Boolean isLight)
    {
      BackgroundColor = isLight ? _lightColor : _darkColor;
    }
  }
}
