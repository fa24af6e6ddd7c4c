/*
 * Builds the login request, allowed in the Connect or Account state, from a credentials type,
 * account id, auth key, device id and an optional Facebook id. The constructor wraps all five
 * values in pLoginCredentials inside a pLoginAction on Msg, and ProtoMessage returns it under
 * LOGIN_ACTION. ToString formats the text by credentials type, and both of its formatted layouts
 * show HiddenValue in place of the auth key.
 */
using Planet.Enums;
using Planet.Tools;
using protocol;
using ProtoBuf;

namespace Planet.Model.Network.Protobuf.Action
{
    public class LoginAction : ProtoAction
    {
        /// <summary>
        /// The mask that ToString prints in place of auth_key in both formatted layouts.
        /// </summary>
        private const string HiddenValue = "***";

        /// <summary>
        /// fbId defaults to null, so callers that omit it leave fb_id null in the credentials.
        /// </summary>
        public LoginAction(pCredentialsType type, long authId, string authKey, string deviceId, string fbId = null)
        {
            pLoginAction loginAction = new pLoginAction {
                login_credentials = new pLoginCredentials { type=type, id = authId, auth_key = authKey, device_id =        deviceId, fb_id = fbId }
            };
            Msg.login_action = loginAction;
        }

        public override bool Logging { get { return true; } }

        public override pMessage.Type ProtoActionType
        {
            get { return pMessage.Type.LOGIN_ACTION; }
        }

        protected override IExtensible ProtoMessage
        {
            get { return Msg.login_action; }
        }

        public override GameState RequiredGameState
        {
            get { return GameState.Connect | GameState.Account; }
        }

        public override string ToString()
        {
            switch (Msg.login_action.login_credentials.type) {
                    case pCredentialsType.FACEBOOK:
                    return string.Format("{0} [pCredentialsType.FACEBOOK: id={1}, auth_key={2}, device_id={3}, facebook_id={4}]",
                                         ProtoActionType, Msg.login_action.login_credentials.id, HiddenValue,
                                         Msg.login_action.login_credentials.device_id, Msg.login_action.login_credentials.fb_id);
                    case pCredentialsType.TOKEN:
                    case pCredentialsType.SOCIAL:
                
                    return string.Format("{0} [ploginCredentials: type={1} id={2}, auth_key={3}, device_id={4}]",
                                         ProtoActionType,
                                         Msg.login_action.login_credentials.type,
                                         Msg.login_action.login_credentials.id,
                                         HiddenValue,
                                         Msg.login_action.login_credentials.device_id);
                // Any other credentials type is reported to the Errors log component. The switch
                // then breaks out to the base class's ToString instead of a formatted layout.
                default:
                    SLogger.LogToReport(SLogger.LogComponents.Errors,
                                        "Unknown login action type: " + Msg.login_action.login_credentials.type);
                    break;
            }
            return base.ToString();
        }
    }
}
