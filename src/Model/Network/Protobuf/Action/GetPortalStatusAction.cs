/*
 * Queries the status of the portal in one direction while on the map. The constructor puts the
 * pDirection value in a pGetPortalStatusAction on Msg, ProtoMessage returns it under
 * GET_PORTAL_STATUS_ACTION, and Logging reports true.
 */
using System;
using Planet.Enums;
using protocol;
using ProtoBuf;

namespace Planet.Model.Network.Protobuf.Action
{
    class GetPortalStatusAction : ProtoAction
    {
        public GetPortalStatusAction(pDirection direction)
        {
            var pGetPortalStatusAction = new pGetPortalStatusAction
            {
                direction = direction
            };

            Msg.get_portal_status_action = pGetPortalStatusAction;
        }

        public override pMessage.Type ProtoActionType
        {
            get { return pMessage.Type.GET_PORTAL_STATUS_ACTION; }
        }

        protected override IExtensible ProtoMessage
        {
            get { return Msg.get_portal_status_action; }
        }

        public override GameState RequiredGameState
        {
            get { return GameState.OnMap; }
        }

        public override bool Logging
        {
            get { return true; }
        }

        public override string ToString()
        {
            // The direction prints through the enum's ToString, which gives its member name when
            // the value is a defined one.
            return string.Format("{0}: [direction:{1}]", ProtoMessage, Msg.get_portal_status_action.direction);
        }
    }
}
