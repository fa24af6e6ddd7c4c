/*
 * Builds the armor change request from one source slot number. It is stored in the shared
 * message's change_armor_action field and returned by ProtoMessage. The action requires OnMap,
 * turns logging on, and prints the slot in ToString.
 */
using Planet.Enums;
using Planet.Tools;
using ProtoBuf;
using protocol;

namespace Planet.Model.Network.Protobuf.Action
{
  public class ChangeArmorAction : ProtoAction
  {
    public ChangeArmorAction(int sourceSlot)
    {
      pChangeArmorAction changeArmorAction = new pChangeArmorAction()
      {
        source_slot = sourceSlot
      };
      Msg.change_armor_action = changeArmorAction;
    }

    public override pMessage.Type ProtoActionType
    {
      get
      {
        return (pMessage.Type) 30;
      }
    }

    protected override IExtensible ProtoMessage
    {
      get
      {
        return (IExtensible) Msg.change_armor_action;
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
      return string.Format("{0}: source_slot:{1}]", (object) this.ProtoMessage, (object) Msg.change_armor_action.source_slot);
    }
  }
}
