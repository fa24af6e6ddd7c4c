/*
 * Builds the request to apply the held item to one block while on the map. The payload carries the
 * chunk's X and Z, the packed block position, the tdl value and the item. It is stored in the
 * shared message's apply_item_to_block_action field, and ProtoMessage returns that same object.
 */
using Planet.Enums;
using Planet.Model.Network.Protobuf.Elements;
using Planet.Tools;
using Planet.Tools.Extensions;
using Planet.Tools.Map;
using ProtoBuf;
using protocol;

namespace Planet.Model.Network.Protobuf.Action
{
  public class ApplyItemToBlockAction : ProtoAction
  {
    public ApplyItemToBlockAction(Vector2i chunkPosition, Vector3i blockPosition, pItem handItem, int tdl)
    {
      // The block position travels as one packed index from TDLBlockParser.PackPos, and ToString
      // turns it back with ExtractPosition so logs show coordinates. The tdl argument goes into
      // block_tdl unchanged.
      pApplyItemToBlockAction toBlockAction = new pApplyItemToBlockAction()
      {
        block_index = TDLBlockParser.PackPos(blockPosition),
        chunk_position = new pChunkPosition()
        {
          x = chunkPosition.X,
          z = chunkPosition.Z
        },
        block_tdl = tdl,
        item = handItem
      };
      Msg.apply_item_to_block_action = toBlockAction;
    }

    public override pMessage.Type ProtoActionType
    {
      get
      {
        return (pMessage.Type) 44;
      }
    }

    protected override IExtensible ProtoMessage
    {
      get
      {
        return (IExtensible) Msg.apply_item_to_block_action;
      }
    }

    public override GameState RequiredGameState
    {
      get
      {
        return GameState.OnMap;
      }
    }

    public override bool Logging
    {
      get
      {
        return true;
      }
    }

    public override string ToString()
    {
      // Prints the payload object, then the chunk position string and the block position unpacked
      // from block_index.
      return string.Format("{0}: chunk_position:{1}; blockPosition:{2}]", (object) this.ProtoMessage, (object) Msg.apply_item_to_block_action.chunk_position.ConvertToString(), (object) TDLBlockParser.ExtractPosition(Msg.apply_item_to_block_action.block_index));
    }
  }
}
