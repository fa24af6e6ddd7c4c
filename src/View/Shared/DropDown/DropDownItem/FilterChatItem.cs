/*
 * A drop-down entry whose model is a SystemLanguage, built from the spawn-zone item prefab. It
 * logs the light/dark flag as a warning before recolouring.
 */
using Planet.View.Game.Shared;
using Uniject;
using Uniject.Impl;
using Uniject.Interface;
using UnityEngine;

namespace Planet.View.Shared.DropDown.DropDownItem
{
  internal class FilterChatItem : IconDropDownItem<SystemLanguage>, IFilterChatItem
  {
    public FilterChatItem([Resource("Prefabs/View/Shared/DropDown/SpawnZoneDropDownItem")] TestableGameObject obj)
      : base(obj)
    {

    }

    public override void SetBackgroundColor(bool isLight)
    {
      Debug.LogWarning(isLight);
      base.SetBackgroundColor(isLight);
    }
  }
}
