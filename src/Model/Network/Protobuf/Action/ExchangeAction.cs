/*
 * Sends an exchange request from the main menu or on the map. The constructor fills a
 * pOldPurchaseAction, putting exchangeId into product_id and amount into amount. It attaches the
 * message to Msg as old_purchase_action and tags it PURCHASE_ACTION.
 */
using Planet.Enums;
using protocol;
using ProtoBuf;

namespace Planet.Model.Network.Protobuf.Action
{
    class ExchangeAction : ProtoAction
    {
        public ExchangeAction(long exchangeId, int amount)
        {
            var exchangeAction = new pOldPurchaseAction
            {
                product_id = exchangeId,
                amount = amount
            };

            Msg.old_purchase_action = exchangeAction;
        }

        public override pMessage.Type ProtoActionType
        {
            get { return pMessage.Type.PURCHASE_ACTION; }
        }

        protected override IExtensible ProtoMessage
        {
            get { return Msg.old_purchase_action; }
        }

        public override GameState RequiredGameState
        {
            get { return GameState.MainMenu | GameState.OnMap; }
        }

        public override bool Logging
        {
            get { return true; }
        }

        public override string ToString()
        {
            // Labels product_id as exchange_id in the text, matching the constructor's parameter
            // name rather than the message field name.
            return string.Format("{0}: [exchange_id:{1}, amount:{2}]", ProtoMessage, Msg.old_purchase_action.product_id,
                                 Msg.old_purchase_action.amount);
        }
    }
}
