using protocol;

namespace Planet.View.Shared.DropDown.DropDownItem
{
    /// <summary>
    /// Drop-down entry for a spawn zone.
    /// </summary>
    public interface ISpawnZoneDropDownItem : IIconDropDownItem<pSpawnZone>
    {
    }
}
