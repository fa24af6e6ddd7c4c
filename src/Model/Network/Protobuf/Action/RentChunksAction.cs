using Planet.Enums;
using Planet.Tools;
using ProtoBuf;
using protocol;
using System;

namespace Planet.Model.Network.protobuf.Action
{
    /// <summary>
    /// Asks the server to rent chunks. No constructor fills the payload, so ProtoMessage returns
    /// whatever Msg holds.
    /// </summary>
    public class RentChunksAction : ProtoAction
    {
        public override pMessage.Type ProtoActionType
        {
            get { return pMessage.Type.RENT_CHUNKS_ACTION; }
        }

        protected override IExtensible ProtoMessage
        {
            get { return Msg.rent_chunks_action; }
        }

        public override GameState RequiredGameState
        {
            get { return GameState.OnMap; }
        }
    }
}
