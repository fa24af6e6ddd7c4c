/*
 * A pooled list row that extends ListItem with an icon sprite. It is built from its own prefab but
 * uses the same fonts as the base row, and SetIconSpriteName swaps the shown sprite by name.
 */
using Uniject;
using Uniject.Impl;
using UnityEngine;

namespace Planet.View.Game.Shared.ListItem.IconListItem
{
  internal class IconListItem : ListItem, IIconListItem
  {
    [Specify("Icon")]
    private UISprite _icon;


    public IconListItem([Resource("Prefabs/View/Shared/IconListItem")] TestableGameObject obj,
                        [Resource("Fonts/TTF/Arial")] Font unityFont,
                        [Resource("Fonts/MolotFont")] UIFont nguiFont) : base(obj, unityFont, nguiFont)
    {
    }
    
    
    
    
    protected UISprite Icon { get { return _icon; } }

    public void SetIconSpriteName(string value)
    {
      _icon.spriteName = value;
    }
  }
}
