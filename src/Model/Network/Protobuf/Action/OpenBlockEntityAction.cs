/*
 * Builds the open request for a block entity, with the same payload shape as the close request.
 * The constructor packs the block position into block_index with TDLBlockParser.PackPos, copies
 * the chunk's X and Z into a pChunkPosition and attaches the pOpenBlockEntityAction to Msg.
 * ProtoMessage returns it under OPEN_BLOCK_ENTITY_ACTION, and Logging reports true.
 */
using Planet.Enums;
using Planet.Model.Network.Protobuf.Elements;
using Planet.Tools.Extensions;
using Planet.Tools.Map;
using protocol;
using ProtoBuf;

namespace Planet.Model.Network.Protobuf.Action
{
    public class OpenBlockEntityAction : ProtoAction
    {
        public OpenBlockEntityAction(Vector3i blockPosition, Vector2i chunkPositon)
        {
            var openBlockEntityAction = new pOpenBlockEntityAction
            {
                block_index = TDLBlockParser.PackPos(blockPosition),
                chunk_position = new pChunkPosition
                {
                    x = chunkPositon.X,
                    z = chunkPositon.Z
                }
            };

            Msg.open_block_entity_action = openBlockEntityAction;
        }

        public override pMessage.Type ProtoActionType
        {
            get { return pMessage.Type.OPEN_BLOCK_ENTITY_ACTION; }
        }

        protected override IExtensible ProtoMessage
        {
            get { return Msg.open_block_entity_action; }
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
            // Renders the chunk with ConvertToString and turns block_index back into coordinates
            // with TDLBlockParser.ExtractPosition.
            return string.Format("{0}: chunkPosition:{1}; blockPosition:{2}]", ProtoMessage, Msg.open_block_entity_action.chunk_position.ConvertToString(),
                                 TDLBlockParser.ExtractPosition(Msg.open_block_entity_action.block_index));
        }
    }
}
