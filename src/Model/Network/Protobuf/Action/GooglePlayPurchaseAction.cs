/*
 * Forwards a store purchase receipt from the main menu or on the map. The constructor places the
 * receipt string in a pGooglePlayInappAction on Msg, ProtoMessage returns it under
 * GOOGLE_PLAY_INAPP_ACTION, and Logging reports true.
 */
using Planet.Enums;
using protocol;
using ProtoBuf;

namespace Planet.Model.Network.Protobuf.Action {
    class GooglePlayPurchaseAction : ProtoAction {
        public GooglePlayPurchaseAction(string receipt) {
            Msg.google_play_inapp_action = new pGooglePlayInappAction
            {
                receipt = receipt
            };
        }

        public override pMessage.Type ProtoActionType {
            get { return pMessage.Type.GOOGLE_PLAY_INAPP_ACTION; }
        }

        protected override IExtensible ProtoMessage {
            get { return Msg.google_play_inapp_action; }
        }

        public override bool Logging {
            get { return true; }
        }

        public override GameState RequiredGameState {
            get { return GameState.MainMenu | GameState.OnMap; }
        }

        public override string ToString() {
            // Writes the receipt in full after the type tag.
            return string.Format("{0} [receipt={1}]", ProtoActionType, Msg.google_play_inapp_action.receipt);
        }
    }
}
