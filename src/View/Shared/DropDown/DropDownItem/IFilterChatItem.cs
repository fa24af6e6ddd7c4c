using UnityEngine;

namespace Planet.View.Shared.DropDown.DropDownItem
{
    /// <summary>
    /// Chat filter entry for one language, with its flag.
    /// </summary>
    public interface IFilterChatItem : IIconDropDownItem<SystemLanguage>
    {
    }
}
