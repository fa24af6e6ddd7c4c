/*
 * Asks to join a room's map from the main menu. The constructor stores roomId as room_id and
 * modeId as client_mode in a pJoinMapAction on Msg, ProtoMessage returns it under JOIN_MAP_ACTION,
 * and Logging reports true.
 */
using Planet.Enums;
using protocol;
using ProtoBuf;

namespace Planet.Model.Network.Protobuf.Action
{
    class JoinMapAction : ProtoAction
    {
        public JoinMapAction(long roomId, int modeId)
        {
            Msg.join_map_action = new pJoinMapAction
            {
                room_id = roomId,
                client_mode = modeId
            };
        }
        
        public override bool Logging { get { return true; } }
        
        public override pMessage.Type ProtoActionType
        {
            get { return pMessage.Type.JOIN_MAP_ACTION; }
        }

        protected override IExtensible ProtoMessage
        {
            get { return Msg.join_map_action; }
        }

        public override GameState RequiredGameState
        {
            get { return GameState.MainMenu; }
        }

        public override string ToString()
        {
            // The leading value is the message object itself, followed by its room_id and
            // client_mode.
            return string.Format("{0} [room_id: {1}; client_mode: {2}]", Msg.join_map_action, Msg.join_map_action.room_id, Msg.join_map_action.client_mode);
        }
    }
}
