/*
 * Leaves chunks: the constructor fills an array of pChunkPosition from the Vector2i list in order
 * and appends it to the payload, and ToString lists the positions back. The action is valid only
 * in GameState.OnMap.
 */
using Planet.Enums;
using ProtoBuf;
using System.Collections.Generic;
using Planet.Tools.Map;
using protocol;

namespace Planet.Model.Network.Protobuf.Action
{
    public class UnSubscribeChunksAction : ProtoAction
    {
        public UnSubscribeChunksAction(List<Vector2i> chunks)
        {
            // The array is sized to chunks.Count, so an empty list sends no positions and a null
            // list throws here.
            var chunkPositions = new pChunkPosition[chunks.Count];
            for (int i = 0; i < chunks.Count; i++)
            {
                chunkPositions[i] = new pChunkPosition
                {
                    x = chunks[i].X,
                    z = chunks[i].Z
                };
            }
            var unsubscribeAction = new pUnsubscribeChunksAction();
            unsubscribeAction.chunk_positions.AddRange(chunkPositions);

            Msg.unsubscribe_chunks_action = unsubscribeAction;
        }

        public override pMessage.Type ProtoActionType
        {
            get { return pMessage.Type.UNSUBSCRIBE_CHUNKS_ACTION; }
        }

        protected override IExtensible ProtoMessage
        {
            get { return Msg.unsubscribe_chunks_action; }
        }

        public override GameState RequiredGameState
        {
            get { return GameState.OnMap; }
        }

        public override string ToString()
        {
            var chunkPositions = ((pUnsubscribeChunksAction)ProtoMessage).chunk_positions;
            var chunksString = new string[chunkPositions.Count];
            for (int i = 0; i < chunkPositions.Count; i++)
            {
                var chunk = chunkPositions[i];
                chunksString[i] = string.Format("{0},{1}", chunk.x, chunk.z);
            }
            // Example: chunks (0,5) and (-1,2) give "Unsubscribe chunks: 0,5 ; -1,2".
            var chunkStr = string.Join(" ; ", chunksString);
            return "Unsubscribe chunks: " + chunkStr;
        }
    }
}
