/*
 * Builds the request to apply the held item to an entity in a given chunk while on the map. The
 * chunk's X and Z, the entity id and the item are stored in the shared message's
 * apply_item_to_entity_action field, which ProtoMessage returns. Logging is on.
 */
using Planet.Enums;
using Planet.Tools;
using Planet.Tools.Extensions;
using Planet.Tools.Map;
using ProtoBuf;
using protocol;

namespace Planet.Model.Network.Protobuf.Action
{
  internal class ApplyItemToEntityAction : ProtoAction
  {
    public ApplyItemToEntityAction(long entityId, Vector2i chunkPosition, pItem handItem)
    {
      pApplyItemToEntityAction toEntityAction = new pApplyItemToEntityAction()
      {
        chunk_position = new pChunkPosition()
        {
          x = chunkPosition.X,
          z = chunkPosition.Z
        },
        entity_id = entityId,
        item = handItem
      };
      Msg.apply_item_to_entity_action = toEntityAction;
    }

    public override pMessage.Type ProtoActionType
    {
      get
      {
        return (pMessage.Type) 45;
      }
    }

    protected override IExtensible ProtoMessage
    {
      get
      {
        return (IExtensible) Msg.apply_item_to_entity_action;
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
      // Prints the payload object followed by the chunk position string and the entity id.
      return string.Format("{0}: chunk_position:{1}; entity_id:{2}]", (object) this.ProtoMessage, (object) Msg.apply_item_to_entity_action.chunk_position.ConvertToString(), (object) Msg.apply_item_to_entity_action.entity_id);
    }
  }
}
