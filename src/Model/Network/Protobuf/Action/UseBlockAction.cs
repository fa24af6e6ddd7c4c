/*
 * Sends a block-use request that identifies the block by its chunk's X/Z and by its position
 * inside the chunk, packed with TDLBlockParser.PackPos. It is OnMap-only and logged, and ToString
 * unpacks block_index with ExtractPosition to print it.
 */
using Planet.Enums;
using Planet.Model.Network.Protobuf.Elements;
using ProtoBuf;
using Planet.Tools.Extensions;
using Planet.Tools.Map;
using protocol;

namespace Planet.Model.Network.Protobuf.Action
{
    internal class UseBlockAction : ProtoAction
    {
        public UseBlockAction(Vector3i blockPosition, Vector2i chunkPositon)
        {
            // Unlike the put-block request, only the location is sent; there is no block_tdl.
            var useBlockAction = new pUseBlockAction
            {
                chunk_position = new pChunkPosition { x = chunkPositon.X, z = chunkPositon.Z },
                block_index = TDLBlockParser.PackPos(blockPosition)
            };
            Msg.use_block_action = useBlockAction;
        }

        public override pMessage.Type ProtoActionType
        {
            get { return pMessage.Type.USE_BLOCK_ACTION; }
        }

        protected override IExtensible ProtoMessage
        {
            get { return Msg.use_block_action; }
        }

        public override GameState RequiredGameState
        {
            get { return GameState.OnMap; }
        }

        public override bool Logging { get { return true; } }

        public override string ToString()
        {
            return string.Format("{0}: chunk_position:{1}; local_position:{2}]", ProtoMessage,
                Msg.use_block_action.chunk_position.ConvertToString(),
                TDLBlockParser.ExtractPosition(Msg.use_block_action.block_index));
        }
    }
}
