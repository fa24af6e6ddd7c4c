/*
 * Wraps a server user record plus a friendship status, exposing the record's fields and a set of
 * filter flags. Status and the Friends or Pending flag are fixed at construction. Update replaces
 * the record, so every read-through property reflects the newest one, and it re-derives only the
 * Online flag.
 */
using Planet.Enums;
using Planet.Tools;
using protocol;

namespace Planet.Model.View.Friendship
{
    public class UserInfo
    {
        private pUserInfo _info;

        private FriendshipFilter _filter = FriendshipFilter.Default;

        public UserInfo(pUserInfo info, FriendshipStatus status)
        {
            _info = info;
            Status = status;
            // Statuses other than Approved and Pending add nothing beyond the Default filter.
            switch (status)
            {
                case FriendshipStatus.Approved:
                    Filter |= FriendshipFilter.Friends;
                    break;
                case FriendshipStatus.Pending:
                    Filter |= FriendshipFilter.Pending;
                    break;
            }
            if (IsOnline)
            {
                Filter |= FriendshipFilter.Online;
            }
        }

        public FriendshipFilter Filter
        {
            get { return _filter; }
            private set { _filter = value; }
        }

        public long Id
        {
            get { return _info.id; }
        }

        public bool IsApproveStarted { get; set; }

        public bool IsOnline
        {
            // Online is read from the record; the Online filter flag is set at construction
            // and kept by Update.
            get { return _info.status == pUserStatus.ONLINE; }
        }

        public bool IsOnMap
        {
            // A user is on a map when the record carries a room; Room returns that same value.
            get { return _info.room != null; }
        }

        public string Nickname
        {
            get { return _info.nickname; }
        }

        public bool PermitsChunksEdit
        {
            get { return _info.permits_chunks_edit; }
        }

        public int ServerId
        {
            get { return _info.server_id; }
        }

        public long Skin
        {
            get { return _info.skin; }
        }

        public FriendshipStatus Status { get; private set; }

        public int ModeId
        {
            get
            {
                // int.MinValue marks a record with no client mode set.
                return _info.client_modeSpecified ? _info.client_mode : int.MinValue;
            }
        }

        public pRoom Room
        {
            get
            {
                return _info.room;
            }
        }

        public void Update(pUserInfo userInfo)
        {
            _info = userInfo;

            SLogger.Log(SLogger.LogComponents.Friendship,
                () => string.Format("UserInfo.Update: [{0} isOnline: {1}]", userInfo.nickname, IsOnline));

            // The Online flag is both set and cleared so it follows the record on each update;
            // Friends and Pending stay as set at construction.
            if (IsOnline)
            {
                Filter |= FriendshipFilter.Online;
            }
            else
            {
                Filter &= ~FriendshipFilter.Online;
            }
        }
    }
}
