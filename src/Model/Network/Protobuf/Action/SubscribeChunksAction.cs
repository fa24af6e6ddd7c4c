/*
 * Subscribes to a set of chunks. The constructor converts each Vector2i to a pChunkPosition in
 * input order and adds them all to the payload, and ToString reads them back from the message as a
 * readable list. The action is valid only in GameState.OnMap.
 */
using Planet.Enums;
using System.Collections.Generic;
using ProtoBuf;
using Planet.Tools.Map;
using protocol;

namespace Planet.Model.Network.Protobuf.Action
{
    public class SubscribeChunksAction : ProtoAction
    {
        public SubscribeChunksAction(IList<Vector2i> chunks)
        {
            var lstChunkPositions = new List<pChunkPosition>();
            // len caches Count once. A null list throws here, and an empty list sends a subscribe
            // message with no positions.
            for (int i = 0, len = chunks.Count; i < len; i++)
            {
                var chunk = chunks[i];
                var position = new pChunkPosition { x = chunk.X, z = chunk.Z };
                lstChunkPositions.Add(position);
            }
            var subscribeChunksAction = new pSubscribeChunksAction();
            subscribeChunksAction.chunk_positions.AddRange(lstChunkPositions);

            Msg.subscribe_chunks_action = subscribeChunksAction;
        }

        public override pMessage.Type ProtoActionType
        {
            get { return pMessage.Type.SUBSCRIBE_CHUNKS_ACTION; }
        }

        protected override IExtensible ProtoMessage
        {
            get { return Msg.subscribe_chunks_action; }
        }

        public override GameState RequiredGameState
        {
            get { return GameState.OnMap; }
        }

        public override string ToString()
        {
            var chunkPositions = ((pSubscribeChunksAction)ProtoMessage).chunk_positions;
            var chunksString = new string[chunkPositions.Count];
            for (int i = 0; i < chunkPositions.Count; i++)
            {
                var chunk = chunkPositions[i];
                chunksString[i] = string.Format("{0},{1}", chunk.x, chunk.z);
            }
            // Example: chunks (1,2) and (3,-4) print as "Subscribe chunks: 1,2 ; 3,-4". With no
            // chunks the text ends after the colon and space.
            var chunkStr = string.Join(" ; ", chunksString);
            return "Subscribe chunks: " + chunkStr;
        }
    }
}
