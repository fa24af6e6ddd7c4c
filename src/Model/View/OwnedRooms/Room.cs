/*
 * Wraps a protocol room record, passes its fields through and computes two access flags once in
 * the constructor.
 */
using Planet.Enums;
using Planet.Tools.Extensions;
using protocol;

namespace Planet.Model.View.OwnedRooms
{
    public class Room
    {
        public Room(pRoom pRoom, pMapPrivilege filter, bool isOwn)
        {
            PRoom = pRoom;
            // Join access holds when the room's join privilege is equal to or above the filter in
            // the enum's order. Edit access is simply the isOwn argument.
            JoinAccess = CheckPrivilege(pRoom.join_privilege, filter);
            EditAccess = isOwn;
        }

        public int DaysTillExpiration => PRoom.days_till_expiration;

        public bool EditAccess { get; private set; }

        public GameType GameType => PRoom.game_mode.ToGameType();

        public bool JoinAccess { get; private set; }

        public long Likes => PRoom.likes;

        public string Name => PRoom.name;

        public int Online => PRoom.online;

        public pRoom PRoom { get; private set; }

        public int TemplateId => PRoom.template_id;

        public long Visits => PRoom.visits;

        private static bool CheckPrivilege(pMapPrivilege roomPrivilege, pMapPrivilege filter) =>
            roomPrivilege >= filter;
    }
}
