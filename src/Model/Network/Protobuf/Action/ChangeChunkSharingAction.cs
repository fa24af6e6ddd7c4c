/*
 * Copies the sharing flag into old_permit_chunks_edit of the shared message's
 * old_friend_permissions_action field and requires OnMap. Unlike most sibling actions, it
 * overrides neither Logging nor ToString.
 */
using Planet.Enums;
using ProtoBuf;
using protocol;

namespace Planet.Model.Network.Protobuf.Action
{
  public class ChangeChunkSharingAction : ProtoAction
  {
    public ChangeChunkSharingAction(bool isSharingChunksWithFriends)
    {
      pOldFriendPermissionsAction permissionsAction = new pOldFriendPermissionsAction()
      {
        old_permit_chunks_edit = isSharingChunksWithFriends
      };
      Msg.old_friend_permissions_action = permissionsAction;
    }

    public override pMessage.Type ProtoActionType
    {
      get
      {
        return (pMessage.Type) 55;
      }
    }

    protected override IExtensible ProtoMessage
    {
      get
      {
        return (IExtensible) Msg.old_friend_permissions_action;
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
