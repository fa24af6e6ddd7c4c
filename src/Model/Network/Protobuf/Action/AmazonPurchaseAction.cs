/*
 * Sends an Amazon in-app purchase receipt. The constructor stores it in the shared message's
 * amazon_inapp_action field, and ProtoMessage returns that same object. The action requires
 * MainMenu | OnMap, turns logging on, and prints its type with the receipt in ToString.
 */
using Planet.Enums;
using ProtoBuf;
using protocol;

namespace Planet.Model.Network.Protobuf.Action
{
  internal class AmazonPurchaseAction : ProtoAction
  {
    public AmazonPurchaseAction(string receipt)
    {
      Msg.amazon_inapp_action = new pAmazonInappAction()
      {
        receipt = receipt
      };
    }

    public override bool Logging
    {
      get
      {
        return true;
      }
    }

    public override pMessage.Type ProtoActionType
    {
      get
      {
        return (pMessage.Type) 40;
      }
    }

    protected override IExtensible ProtoMessage
    {
      get
      {
        return (IExtensible) Msg.amazon_inapp_action;
      }
    }

    public override GameState RequiredGameState
    {
      get
      {
        return GameState.MainMenu | GameState.OnMap;
      }
    }

    public override string ToString()
    {
      return string.Format("{0} [receipt={1}]", (object) this.ProtoActionType, (object) Msg.amazon_inapp_action.receipt);
    }
  }
}
