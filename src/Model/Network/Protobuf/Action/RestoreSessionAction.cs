/*
 * Resumes an existing session by sending the user id and the session secret. The request is
 * allowed in any game state (GameState.All) and is logged. ToString prints the user id but writes
 * *** where the secret would go, so that text never contains the secret number.
 */
using Planet.Enums;
using ProtoBuf;
using protocol;

namespace Planet.Model.Network.Protobuf.Action
{
    internal class RestoreSessionAction : ProtoAction
    {
        public RestoreSessionAction(long userId, long sessionSecret)
        {
            var restoreAction = new pRestoreUserSessionAction {user_id = userId, session_secret = sessionSecret};
            Msg.restore_user_session_action = restoreAction;
        }

        public override pMessage.Type ProtoActionType
        {
            get { return pMessage.Type.RESTORE_USER_SESSION_ACTION; }
        }

        protected override IExtensible ProtoMessage
        {
            get { return Msg.restore_user_session_action; }
        }

        public override string ToString()
        {
            return string.Format("{0}: [user_id:{1}, session_secret:{2}",
                ProtoMessage, Msg.restore_user_session_action.user_id, "***");             
        }

        public override GameState RequiredGameState
        {
            get { return GameState.All; }
        }

        public override bool Logging { get { return true; } }
    }
}
