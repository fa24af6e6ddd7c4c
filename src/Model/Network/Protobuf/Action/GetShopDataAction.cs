/*
 * Requests the data of one shop by id, from the main menu or on the map. The constructor stores
 * shopId in a pGetShopDataAction on Msg. The overridden properties return that message, the
 * GET_SHOP_DATA_ACTION tag and the two allowed states.
 */
using Planet.Enums;
using protocol;
using ProtoBuf;

namespace Planet.Model.Network.Protobuf.Action {
    public class GetShopDataAction : ProtoAction
    {
        private pMessage.Type _protoActionType;
        private IExtensible _protoMessage;
        private GameState _requiredGameState;

        public GetShopDataAction(int shopId)
        {
            var getShopDataAction = new pGetShopDataAction
            {
                shop_id = shopId
            };

            Msg.get_shop_data_action = getShopDataAction;
        }

        public override pMessage.Type ProtoActionType
        {
            get { return pMessage.Type.GET_SHOP_DATA_ACTION; }
        }

        protected override IExtensible ProtoMessage
        {
            get { return Msg.get_shop_data_action; }
        }

        public override GameState RequiredGameState
        {
            get { return GameState.MainMenu | GameState.OnMap; }
        }
    }
}
