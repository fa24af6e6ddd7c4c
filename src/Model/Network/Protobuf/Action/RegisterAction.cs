/*
 * Builds the registration request, which is allowed in the Connect or Account states and is
 * logged. One constructor fills FB credentials: id, nickname, access token and device id. The
 * other takes any credential type and copies only the optional fields that are non-empty. ToString
 * reports according to the credential type and writes *** in place of the access token and the
 * password.
 */
using Planet.Enums;
using Planet.Tools;
using ProtoBuf;
using protocol;

namespace Planet.Model.Network.Protobuf.Action
{
    public class RegisterAction : ProtoAction
    {
        /// <summary>
        /// The FB name is stored as nickname. All four strings are copied as given, including null
        /// or empty ones.
        /// </summary>
        public RegisterAction(string fbId, string fbName, string accessToken, string deviceId)
        {
            var message = new pRegisterAction();
            var credentials = new pRegisterCredentials
            {
                type = pCredentialsType.FB,
                device_id = deviceId,
                fb_id = fbId,
                nickname = fbName,
                fb_access_token = accessToken,
            };

            message.register_credentials = credentials;
            Msg.register_action = message;
        }

        public RegisterAction(pCredentialsType type, string deviceId, string nickname = null, string email = null, string password = null)
        {
            var message = new pRegisterAction();
            var credentials = new pRegisterCredentials { type = type, device_id = deviceId };

            // Null or empty strings leave the optional fields unassigned. For example, a GUEST
            // registration with only a device id sends just type and device_id.
            if (!string.IsNullOrEmpty(nickname)) credentials.nickname = nickname;
            if (!string.IsNullOrEmpty(email)) credentials.email = email;
            if (!string.IsNullOrEmpty(password)) credentials.password = password;

            message.register_credentials = credentials;
            Msg.register_action = message;
        }

        public override pMessage.Type ProtoActionType
        {
            get { return pMessage.Type.REGISTER_ACTION; }
        }

        protected override IExtensible ProtoMessage
        {
            get { return Msg.register_action; }
        }

        public override string ToString()
        {
            switch (Msg.register_action.register_credentials.type)
            {
                case pCredentialsType.GUEST:
                    return "RegisterAction.GUEST Name: " + Msg.register_action.register_credentials.nickname + ", DeviceId: " + Msg.register_action.register_credentials.device_id;

                case pCredentialsType.FB:                    
                    return "RegisterAction.FACEBOOK Name: " + Msg.register_action.register_credentials.nickname + ", fb_access_token: ***" +
                        ", device_id: " + Msg.register_action.register_credentials.device_id + ", fb_id: " + Msg.register_action.register_credentials.fb_id;

                case pCredentialsType.EMAIL:
                    return "RegisterAction.EMAIL Name: " + Msg.register_action.register_credentials.nickname + ", DeviceId: " + Msg.register_action.register_credentials.device_id 
                        + ", Email: " + Msg.register_action.register_credentials.email + ", Password: ***";
            }

            // Reached for any credential type other than GUEST, FB or EMAIL.
            return "Invalid registration action";
        }

        public override GameState RequiredGameState
        {
            get { return GameState.Connect | GameState.Account; }
        }

        public override bool Logging
        {
            get { return true; }
        }
    }
}
