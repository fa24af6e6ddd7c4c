using Planet.Enums.View;

namespace Planet.View.Shared.DropDown.DropDownItem
{
    /// <summary>
    /// Drop-down entry for a rent-chunk button type.
    /// </summary>
    public interface IRentChunkButtonTypeDropDownItem : IIconDropDownItem<RentChunkButtonType>
    {
    }
}
