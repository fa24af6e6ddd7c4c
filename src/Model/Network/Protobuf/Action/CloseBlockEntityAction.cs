/*
 * Builds the close request for a block entity at a given block inside a given chunk. The
 * constructor packs the block position into block_index with TDLBlockParser.PackPos, copies the
 * chunk's X and Z into a pChunkPosition and attaches the message to Msg. ProtoMessage and ToString
 * both read that same message, and Logging reports true.
 */
using Planet.Enums;
using Planet.Model.Network.Protobuf.Elements;
using Planet.Tools.Extensions;
using Planet.Tools.Map;
using protocol;
using ProtoBuf;

namespace Planet.Model.Network.Protobuf.Action
{
    public class CloseBlockEntityAction : ProtoAction
    {
        public CloseBlockEntityAction(Vector3i blockPosition, Vector2i chunkPositon)
        {
            var closeBlockEntityAction = new pCloseBlockEntityAction
            {
                block_index = TDLBlockParser.PackPos(blockPosition),
                    chunk_position = new pChunkPosition {x = chunkPositon.X, z = chunkPositon.Z}
            };

            Msg.close_block_entity_action = closeBlockEntityAction;
        }

        public override pMessage.Type ProtoActionType
        {
            get { return pMessage.Type.CLOSE_BLOCK_ENTITY_ACTION; }
        }

        protected override IExtensible ProtoMessage
        {
            get { return Msg.close_block_entity_action; }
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
            // Unpacks block_index through TDLBlockParser.ExtractPosition for display, so the text
            // shows block coordinates rather than the packed index.
            return string.Format("{0}: chunkPosition:{1}; blockPosition:{2}]", ProtoMessage, Msg.close_block_entity_action.chunk_position.ConvertToString(),
                                 TDLBlockParser.ExtractPosition(Msg.close_block_entity_action.block_index));
        }
    }
}
