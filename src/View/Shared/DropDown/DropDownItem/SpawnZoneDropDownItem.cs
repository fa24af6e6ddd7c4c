/*
 * An icon drop-down entry whose model is a pSpawnZone, built from the spawn-zone item prefab.
 */
using protocol;
using Uniject;
using Uniject.Impl;

namespace Planet.View.Shared.DropDown.DropDownItem
{
  internal class SpawnZoneDropDownItem : IconDropDownItem<pSpawnZone>, ISpawnZoneDropDownItem
  {
    public SpawnZoneDropDownItem([Resource("Prefabs/View/Shared/DropDown/SpawnZoneDropDownItem")] TestableGameObject obj)
      : base(obj)
    {
    }
  }
}
