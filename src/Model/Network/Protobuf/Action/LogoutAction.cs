/*
 * Asks to log out from the main menu. The constructor attaches an empty pLogoutAction to Msg,
 * ProtoMessage returns it under LOGOUT_ACTION, RequiredGameState is MainMenu only, and Logging
 * reports true.
 */
using Planet.Enums;
using protocol;
using ProtoBuf;

namespace Planet.Model.Network.Protobuf.Action
{
    public class LogoutAction : ProtoAction
    {
        public LogoutAction()
        {
            var logoutAction = new pLogoutAction();

            Msg.logout_action = logoutAction;
        }

        public override pMessage.Type ProtoActionType
        {
            get { return pMessage.Type.LOGOUT_ACTION; }
        }

        protected override IExtensible ProtoMessage
        {
            get { return Msg.logout_action; }
        }

        public override GameState RequiredGameState
        {
            get { return GameState.MainMenu; }
        }

        public override bool Logging
        {
            get { return true; }
        }
    }
}
