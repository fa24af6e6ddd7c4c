/*
 * Turns a list of chunk coordinates into a cleanup-rented-chunks message and renders it as text.
 * The constructor copies each Vector2i into a pChunkPosition, adds them to the message's
 * chunk_positions and attaches the message to Msg. ProtoMessage returns that message, and ToString
 * reads it back to list the positions.
 */
using System.Collections.Generic;
using Planet.Enums;
using Planet.Tools.Map;
using protocol;
using ProtoBuf;

namespace Planet.Model.Network.Protobuf.Action
{
    public class CleanupRentedChunksAction : ProtoAction
    {
        public CleanupRentedChunksAction(IList<Vector2i> chunksList)
        {
            // The capacity matches the input count, so the copy loop never has to grow the list.
            // Only X and Z are carried over.
            IList<pChunkPosition> pchunks = new List<pChunkPosition>(chunksList.Count);
            for(int i = 0; i < chunksList.Count; i++)
            {
                pchunks.Add(new pChunkPosition { x = chunksList[i].X, z = chunksList[i].Z });
            }
            
            var cleanupRentedChunksAction = new pCleanupRentedChunksAction();
            cleanupRentedChunksAction.chunk_positions.AddRange(pchunks);

            Msg.cleanup_rented_chunks_action = cleanupRentedChunksAction;
        }

        public override pMessage.Type ProtoActionType
        {
            get { return pMessage.Type.CLEANUP_RENTED_CHUNKS_ACTION; }
        }

        protected override IExtensible ProtoMessage
        {
            get { return Msg.cleanup_rented_chunks_action; }
        }

        public override GameState RequiredGameState
        {
            get { return GameState.OnMap; }
        }

        public override string ToString()
        {
            // Formats each stored position as x,z and joins them with " ; ". Chunks (1,2) and
            // (3,-4) give "CleanupRentedChunksAction chunks: 1,2 ; 3,-4", and an empty list leaves
            // nothing after the colon.
            var positions = ((pCleanupRentedChunksAction) ProtoMessage).chunk_positions;
            var formattedPositions = new string[positions.Count];
            for (var i = 0; i < positions.Count; i++)
            {
                var chunk = positions[i];
                formattedPositions[i] = string.Format("{0},{1}", chunk.x, chunk.z);
            }

            var chunksString = string.Join(" ; ", formattedPositions);
            var res = "CleanupRentedChunksAction chunks: " + chunksString;
            return res;
        }
    }
}
