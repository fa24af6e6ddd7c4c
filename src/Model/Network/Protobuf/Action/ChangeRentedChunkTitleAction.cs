/*
 * Builds the request to set a rented chunk's title. It wraps the chunk's X and Z and the title in
 * set_chunk_title_action on the shared message and returns that object from ProtoMessage. The
 * action requires OnMap.
 */
using Planet.Enums;
using Planet.Tools.Map;
using ProtoBuf;
using protocol;

namespace Planet.Model.Network.Protobuf.Action
{
  public class ChangeRentedChunkTitleAction : ProtoAction
  {
    public ChangeRentedChunkTitleAction(Vector2i position, string title)
    {
      pChunkPosition pChunkPosition = new pChunkPosition()
      {
        x = position.X,
        z = position.Z
      };
      pSetChunkTitleAction setChunkTitleAction = new pSetChunkTitleAction()
      {
        chunk_position = pChunkPosition,
        title = title
      };
      Msg.set_chunk_title_action = setChunkTitleAction;
    }

    public override pMessage.Type ProtoActionType
    {
      get
      {
        return (pMessage.Type) 43;
      }
    }

    protected override IExtensible ProtoMessage
    {
      get
      {
        return (IExtensible) Msg.set_chunk_title_action;
      }
    }

    public override GameState RequiredGameState
    {
      get
      {
        return GameState.OnMap;
      }
    }
  }
}
