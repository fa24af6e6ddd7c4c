/*
 * Icon drop-down item keyed by ChatButtonType that can also toggle a notification indicator.
 */
using Planet.Enums.View;
using Planet.Tools.Pool;
using Planet.View.Game.Shared;
using Uniject;

namespace Planet.View.Shared.DropDown.DropDownItem
{
    public interface IChatButtonTypeDropDownItem : IIconDropDownItem<ChatButtonType>
    {
        void ShowNotification(bool state);
    }
}
