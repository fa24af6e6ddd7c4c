/*
 * Sends a consume-hand-item request while on the map. The constructor attaches an empty
 * pConsumeHandItemAction to Msg, ProtoMessage returns it under CONSUME_HAND_ITEM_ACTION, and
 * Logging reports true.
 */
using Planet.Enums;
using protocol;
using ProtoBuf;

namespace Planet.Model.Network.Protobuf.Action {
    class ConsumeHandItemAction : ProtoAction {
        public ConsumeHandItemAction() {
            Msg.consume_hand_item_action = new pConsumeHandItemAction();
        }

        public override pMessage.Type ProtoActionType {
            get { return pMessage.Type.CONSUME_HAND_ITEM_ACTION; }
        }

        protected override IExtensible ProtoMessage {
            get { return Msg.consume_hand_item_action; }
        }

        public override GameState RequiredGameState {
            get { return GameState.OnMap; }
        }

        public override bool Logging {
            get { return true; }
        }
    }
}
