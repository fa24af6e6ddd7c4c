/*
 * Base class for pooled drop-down entries. Each entry holds a model, a name label, a background
 * and a selection sprite. A click on the background raises Clicked with the model, and Initialize
 * parents, names and labels the entry and stores the model. The pool hooks enable the entry on
 * reuse, and disable it and drop its subscribers on return or Release.
 */
using System;
using System.Collections.Generic;
using Planet.View.Game.Shared;
using Uniject;
using Uniject.Impl;
using Uniject.Interface;
using UnityEngine;

namespace Planet.View.Shared.DropDown.DropDownItem
{
  internal abstract class DropDownItem<T> : RuntimeInstantiatedItem, IDropDownItem<T>
  {
    [Specify]
    private UISprite _background;

    [Specify("NameLabel")]
    private UILabel _nameLabel;

    [Specify("Selection")]
    private UISprite _selection;


    protected DropDownItem(
        [Resource("Prefabs/View/Shared/DropDown/DropDownItem")] TestableGameObject obj) : base(obj)
    {
      UIEventListener.Get(_background.gameObject).onClick += go => OnClick();
      ((UnityGameObject) Obj).obj.transform.ChangeLabelFontColor();
    }

    public event Action<T> Clicked;
    
    public Color BackgroundColor
    {
      get { return _background.color; }
      // The setter is protected, so only subclasses, such as the light/dark switch, can recolour
      // the background.
      protected set { _background.color = value; }
    }

    public int Height
    {
      get { return _background.height; }
    }

    public T Model { get; private set; }

    public Boolean Selected
    {
      get { return _selection.enabled; }
      set { _selection.enabled = value; }
    }


    public virtual void Initialize(ITransform parent, T model, String name, Color? labelColor = null)
    {
      Initialize(parent, name);

      _nameLabel.text = name;
      // Without a label colour, the prefab's colour is kept.
      if ( labelColor != null )
        _nameLabel.color = labelColor.Value;
      
      Model = model;
    }

    public void SetAnchor(Transform target)
    {
      _background.leftAnchor.target = target;
      _background.rightAnchor.target = target;

      // Both edges are anchored to the target, inset by 1 unit on each side.
      _background.leftAnchor.absolute = 1;
      _background.rightAnchor.absolute = -1;
    }

    public void SetWidth(Int32 width)
    {
      _background.width = width;
    }

    public virtual void OnGetFromPool()
    {
      Enabled = true;
    }

    public void OnPutToPool()
    {
      Clicked = null;
      Enabled = false;
    }

    public override IList<IReleasable> Release()
    {
      // Subscribers are cleared and the item is disabled before the base release.
      OnPutToPool();
      return base.Release();
    }


    protected virtual void OnClicked()
    {
      var c = Clicked;
      if ( c != null ) c(Model);
    }

    private void OnClick()
    {
      OnClicked();
    }
  }
}
