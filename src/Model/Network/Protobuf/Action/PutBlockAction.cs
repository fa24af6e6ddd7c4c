/*
 * Requests placing a block. The block's position inside the chunk and its type and data bytes are
 * packed into integers by TDLBlockParser, and the chunk is sent as X/Z. The action is OnMap-only
 * and logged, and ToString decodes the packed fields back to print them.
 */
using Planet.Enums;
using Planet.Model.Network.Protobuf.Elements;
using ProtoBuf;
using Planet.Tools.Extensions;
using Planet.Tools.Map;
using protocol;

namespace Planet.Model.Network.Protobuf.Action
{
    internal class PutBlockAction : ProtoAction
    {
        public PutBlockAction(Vector3i blockPosition, Vector2i chunkPositon, byte blockType, byte blockData)
        {
            // PackTDL is called without a light argument, so the light byte of block_tdl is 0.
            // block_index comes from PackPos.
            var putBlockAction = new pPutBlockAction
            {
                chunk_position = new pChunkPosition {x = chunkPositon.X, z = chunkPositon.Z},
                block_tdl = TDLBlockParser.PackTDL(blockType, blockData),
                block_index = TDLBlockParser.PackPos(blockPosition)
            };
            Msg.put_block_action = putBlockAction;
        }

        public override pMessage.Type ProtoActionType
        {
            get { return pMessage.Type.PUT_BLOCK_ACTION; }
        }

        protected override IExtensible ProtoMessage
        {
            get { return Msg.put_block_action; }
        }

        public override GameState RequiredGameState
        {
            get { return GameState.OnMap; }
        }

        public override bool Logging { get { return true; } }

        public override string ToString()
        {
            return string.Format("{0}: chunk_position:{1}; blockPosition:{2}; blockId:{3}]", ProtoMessage,
                Msg.put_block_action.chunk_position.ConvertToString(),
                TDLBlockParser.ExtractPosition(Msg.put_block_action.block_index),
                TDLBlockParser.ExtractType(Msg.put_block_action.block_tdl));
        }
    }
}
