/*
 * Describes the partial view for creating or editing an owned room. It is shown with a pRoom and
 * an edit flag, and the Saved event passes a pRoom back.
 */
using System;
using Planet.View.Shared.DropDown;
using protocol;
using Uniject;

namespace Planet.View.OwnedRooms
{
    public interface ICreateOwnedRoomPartialView : IView
    {
        event Action<pRoom> Saved;

        void CloseDropDowns(DropDown<string> activeDropDown = null);
        void SetTemplateItem(int id, ITemplateListItem templateListItem);
        void Show(pRoom room, bool edit);
    }
}
