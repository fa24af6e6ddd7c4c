namespace Planet.View.Shared.DropDown.DropDownItem
{
    /// <summary>
    /// Drop-down entry showing a plain string.
    /// </summary>
    public interface IStringDropDownItem : IColorDropDownItem<string>
    {
    }
}
