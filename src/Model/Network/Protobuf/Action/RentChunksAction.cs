/*
 * Each Vector2i becomes a pChunkPosition, kept in the list's order, and the request is sent
 * together with the day count and the bonus-chunk flag. The action is valid only in
 * GameState.OnMap.
 */
using Planet.Enums;
using Planet.Tools;
using ProtoBuf;
using protocol;
using System;
using System.Collections.Generic;
using Planet.Tools.Map;

namespace Planet.Model.Network.protobuf.Action
{
    /// <summary>
    /// Asks the server to rent chunks for a number of days.
    /// </summary>
    public class RentChunksAction : ProtoAction
    {
        public RentChunksAction(int days, List<Vector2i> chunks, bool isBonusChunk)
        {
            var rentChunksAction = new pRentChunksAction {days = days, is_bonus_chunk = isBonusChunk};
            // An empty list yields a request with no chunk positions, and a null list throws on
            // chunks.Count. days is not checked, so zero or negative values go out as given.
            for (var i = 0; i < chunks.Count; i++)
                rentChunksAction.chunk_positions.Add(new pChunkPosition {x = chunks[i].X, z = chunks[i].Z});

            Msg.rent_chunks_action = rentChunksAction;
        }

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
