/*
 * A pooled list row created at runtime. The constructor recolours the label fonts, hooks the
 * button click and caches the child widgets. Initialize then parents and names the row, sizes it,
 * and sets its text, stored value, font and scroll view. Rows are stacked with SetAfter or
 * SetBefore, which space their centres by half of both heights added together. A click raises
 * Clicked with the row, and putting the row back in the pool disables it and drops every
 * subscriber.
 */
using System;
using System.Linq;
using Planet.Enums.View;
using Planet.Tools;
using static Planet.Tools.Extensions.TestableComponentExtensions;
using Planet.Tools.NGUIExtensions;
using Planet.Tools.Pool;
using Uniject;
using Uniject.Impl;
using UnityEngine;

namespace Planet.View.Game.Shared.ListItem
{
  public class ListItem : RuntimeInstantiatedItem, IPoolable, IListItem
  {
    /// <summary>
    /// Child widgets in the reverse order of GetComponentsInChildren; SetWidth refreshes their
    /// anchors after a resize.
    /// </summary>
    private readonly UIWidget[] _componentsInChildren;
    protected readonly UIFont NGUIFont;
    protected readonly Font UnityFont;
    private object _value;


    public ListItem(
        [Resource("Prefabs/View/Shared/ListItem")] TestableGameObject obj,
        [Resource("Fonts/TTF/Arial")] Font unityFont,
        [Resource("Fonts/MolotFont")] UIFont nguiFont) : base(obj)
    {
      UnityFont = unityFont;
      NGUIFont = nguiFont;

      ((UnityGameObject) obj).obj.transform.ChangeLabelFontColor();

      Button.Clicked += ButtonOnClicked;

      _componentsInChildren = Enumerable.Reverse(Widget.GetComponentsInChildren<UIWidget>()).ToArray();
    }


    public event Action<IListItem> Clicked;


    [Specify]
    protected virtual UIWidget Background { get; set; }

    [Specify]
    protected virtual UIButtonAdv Button { get; set; }

    public virtual Int32 Height
    {
      get { return Background.height; }
    }

    [Specify("Label")]
    protected virtual UILabel Label { get; set; }

    public UIWidget Widget
    {
      get { return Background; }
    }

    public virtual Int32 Width
    {
      get { return Background.width; }
    }

    [Specify]
    protected virtual UIDragScrollView UIDragScrollView { get; set; }


    public T GetValue<T>()
    {
      // A stored value that is not a T, including null, logs an error and returns default(T)
      // instead of throwing.
      if ( _value is T ) return (T) _value;

      SLogger.LogError(String.Format("Cant convert value to type: {0} in {1}", typeof(T), this));
      return default(T);
    }

    public virtual void Initialize(
      ITransform parent,
      String name,
      String text,
      object value,
      FontType fontType,
      UIScrollView uiScrollView,
      Int32 itemsWidth = Int32.MinValue)
    {
      Initialize(parent, name);
      SetWidth(itemsWidth);
      Label.text = text;
      _value = value;

      SetFontType(fontType);

      UIDragScrollView.scrollView = uiScrollView;
    }

    public virtual void SetAfter(IListItem lastItem)
    {
      var offset = GetVerticalOffset(lastItem);
      // With no previous row, the position is left unchanged.
      if ( lastItem == null ) return;
      var localPosition = this.GetLocalPosition();
      // Example: rows 40 and 30 high give an offset of 35, so this row's centre sits 35 below the
      // previous one.
      localPosition.y = lastItem.GetLocalPosition().y - offset;
      this.SetLocalPosition(localPosition);
    }

    public virtual void SetBefore(IListItem lastItem)
    {
      var offset = GetVerticalOffset(lastItem);
      var localPosition = this.GetLocalPosition();
      localPosition.y = lastItem.GetLocalPosition().y + offset;
      this.SetLocalPosition(localPosition);
    }

    public void SetValue(object value)
    {
      _value = value;
    }

    public virtual void SetWidth(Int32 itemsWidth)
    {
      // Zero or negative widths are ignored, so the Int32.MinValue default in Initialize keeps the
      // prefab width.
      if ( itemsWidth <= 0 ) return; 

      Background.width = itemsWidth;
      Background.ResizeCollider();
      foreach ( var widget in _componentsInChildren ) widget.ResetAndUpdateAnchorsDelayed();
    }

    public void OnGetFromPool()
    {
    }

    public virtual void OnPutToPool()
    {
      Enabled = false;
      // Clearing the subscribers keeps a reused row from notifying its previous owner.
      Clicked = null;
    }

    protected virtual void ButtonOnClicked()
    {
      OnClicked(this);
    }

    protected virtual Int32 GetVerticalOffset(IListItem lastItem)
    {
      if ( lastItem == null ) return 0;
      // The integer cast truncates: heights 41 and 30 give 35, not 35.5.
      return (Int32) ((Height + lastItem.Height)*0.5f);
    }

    protected virtual void OnClicked(IListItem item)
    {
      if ( Clicked != null ) Clicked(item);
    }

    protected virtual void SetFontType(FontType type)
    {
      switch ( type )
      {
        case FontType.Unity:
          Label.ambigiousFont = UnityFont;
          break;
        case FontType.NGUI:
          Label.ambigiousFont = NGUIFont;
          break;
        default:
          // Only the Unity and NGUI font types are accepted; any other value throws.
          throw new ArgumentOutOfRangeException("type");
      }
    }
  }
}
