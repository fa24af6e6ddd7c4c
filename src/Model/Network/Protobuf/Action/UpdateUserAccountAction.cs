/*
 * Sends a partial account update in which each argument is written only when it carries a value,
 * so unset fields are left out of the message. It is allowed in MainMenu and OnMap with logging
 * on. ToString prints age, gender, skin, fcm_id and is_away, but not the nickname.
 */
using Planet.Enums;
using ProtoBuf;
using protocol;

namespace Planet.Model.Network.Protobuf.Action
{
    internal class UpdateUserAccountAction : ProtoAction
    {
        public UpdateUserAccountAction(string nickname, long? skin, string fcmId, Gender gender, int age, bool? isAway)
        {
            var updateAction = new pUpdateUserAccountAction();

            // The following are skipped: zero or negative age, Gender.NotSpecified, a null skin or
            // isAway, and null or empty strings. Gender is sent as a bool: true for Male and false
            // for any other specified value. Example: (null, null, null, NotSpecified, 0, true)
            // sends only is_away = true.
            if (age > 0) updateAction.age = age;
            if (gender != Gender.NotSpecified) updateAction.gender = gender == Gender.Male;
            if (skin.HasValue) updateAction.skin = skin.Value;
            if (!string.IsNullOrEmpty(nickname)) updateAction.nickname = nickname;
            if (!string.IsNullOrEmpty(fcmId)) updateAction.fcm_id = fcmId;
            if (isAway.HasValue) updateAction.is_away = isAway.Value;

            Msg.update_user_account_action = updateAction;
        }

        public override pMessage.Type ProtoActionType
        {
            get { return pMessage.Type.UPDATE_USER_ACCOUNT_ACTION; }
        }

        protected override IExtensible ProtoMessage
        {
            get { return Msg.update_user_account_action; }
        }

        public override GameState RequiredGameState
        {
            get { return GameState.MainMenu | GameState.OnMap; }
        }

        public override bool Logging { get { return true; } }

        public override string ToString()
        {
            return string.Format("{0}: [age:{1}, gender: {2}, skin: {3}, fcm_id: {4}, is_away:{5}]",
                ProtoMessage, Msg.update_user_account_action.age, Msg.update_user_account_action.gender,
                Msg.update_user_account_action.skin, Msg.update_user_account_action.fcm_id, Msg.update_user_account_action.is_away);
        }
    }
}
