/*
 * Sends a password-reset request that carries only an email address. It is allowed in the Account
 * and MainMenu states with logging on, and ToString prints the message object followed by the
 * email, unmasked.
 */
using Planet.Enums;
using ProtoBuf;
using protocol;

namespace Planet.Model.Network.Protobuf.Action
{
    public class ResetPasswordAction : ProtoAction
    {
        public ResetPasswordAction(string email)
        {
            // The email is not checked here; a null or empty value is assigned as is.
            var resetPasswordAction = new pResetPasswordAction() { email = email };
            Msg.reset_password_action = resetPasswordAction;
        }

        public override bool Logging
        {
            get { return true; }
        }

        public override pMessage.Type ProtoActionType
        {
            get { return pMessage.Type.RESET_PASSWORD_ACTION; }
        }

        protected override IExtensible ProtoMessage
        {
            get { return Msg.reset_password_action; }
        }

        public override GameState RequiredGameState
        {
            get { return GameState.Account | GameState.MainMenu; }
        }

        public override string ToString()
        {
            return string.Format("{0}: [email:{1}]", ProtoMessage, Msg.reset_password_action.email);
        }
    }
}
