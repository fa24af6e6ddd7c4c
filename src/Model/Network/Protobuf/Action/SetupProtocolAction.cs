/*
 * Builds the handshake message, which is allowed only in GameState.Connect. It carries the
 * protocol version, a platform string, the app version, locale, bundle id, market and language.
 * The app version must fit in 16 characters, so an over-long Constants.ClientVersion text is
 * logged, reported and replaced by a shorter rebuilt form. ToString reads the protocol version and
 * language back through two private helpers that cast ProtoMessage to pSetupProtocolAction.
 */
using Planet.Enums;
using Planet.Tools;
using ProtoBuf;
using protocol;
using UnityEngine;

namespace Planet.Model.Network.Protobuf.Action
{
    internal class SetupProtocolAction : ProtoAction
    {
        public SetupProtocolAction(string language, int protocolVersion = 1)
        {
            var applicationversion = Constants.ClientVersion.ToString();
            if (applicationversion.Length > 16)
            {
                var message = string.Format("appVersion.Length > 16. Constants.ClientVersion.ToString() == {0}", Constants.ClientVersion.ToString());
                SLogger.LogError(message);
                ProblemReportSender.SendReportAProblem(message);
                applicationversion = string.Format("{0}.{1}.{2}.{3}", Constants.ClientVersion.Major, Constants.ClientVersion.Minor, Constants.ClientVersion.Build, Constants.ClientVersion.Build);
                // The rebuilt text can still exceed 16 characters when its numbers are large, so
                // it is cut to its first 16 characters.
                if (applicationversion.Length > 16)
                {
                    applicationversion = applicationversion.Substring(0, 16);
                }
            }

            var setupProtocolAction = new pSetupProtocolAction()
            {
                protocol_version = protocolVersion, // use 1 for default
                app_platform = PlatformId,
                app_version = applicationversion,
                locale = Tools.Tools.LocalePrefix,
                bundle_id = "com.dorletix.planetofc",
                market = "GooglePlay",
                language = language
            };

            Msg.setup_protocol_action = setupProtocolAction;
        }

        public override pMessage.Type ProtoActionType
        {
            get { return pMessage.Type.SETUP_PROTOCOL_ACTION; }
        }

        protected override IExtensible ProtoMessage
        {
            get { return Msg.setup_protocol_action; }
        }

        private int GetProtocolVersion()
        {
            return ((pSetupProtocolAction)ProtoMessage).protocol_version;
        }

        private string GetLanguage()
        {
            return ((pSetupProtocolAction)ProtoMessage).language;
        }

        public override string ToString()
        {
            return string.Format("{0}: [protocol_version:{1}, language:{2}, bundle_id:{3}, app_version:{4}, app_platform:{5}",
                ProtoMessage, GetProtocolVersion(), GetLanguage(), Msg.setup_protocol_action.bundle_id, Msg.setup_protocol_action.app_version, Msg.setup_protocol_action.app_platform);
        }

        public override GameState RequiredGameState
        {
            get { return GameState.Connect; }
        }

        public override bool Logging { get { return true; } }
        /// <summary>
        /// Computed once for the type: the operating system text and the device model, joined by a
        /// space.
        /// </summary>
        static readonly string PlatformId = string.Format("{0} {1}", SystemInfo.operatingSystem, SystemInfo.deviceModel);
    }
}
