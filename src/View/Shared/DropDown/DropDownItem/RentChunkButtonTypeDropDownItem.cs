/*
 * An icon drop-down entry for RentChunkButtonType values. Its icon draws from the injected
 * platform atlas and is tinted white when PlatformDependentConstants.IsPlanetCraft is set.
 */
using Planet.Enums.View;
using Uniject;
using Uniject.Impl;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Planet.View.Shared.DropDown.DropDownItem
{
  internal class RentChunkButtonTypeDropDownItem : IconDropDownItem<RentChunkButtonType>, IRentChunkButtonTypeDropDownItem
  {
    public RentChunkButtonTypeDropDownItem(
        [Resource("Prefabs/View/Shared/DropDown/DropDownItem")] TestableGameObject obj,
        [Resource("Atlases/Platform/Platform")] UIAtlas atlas) : base(obj)
    {
      if ( PlatformDependentConstants.IsPlanetCraft ) Icon.color = Color.white;

      Icon.atlas = atlas;
    }
  }
}
