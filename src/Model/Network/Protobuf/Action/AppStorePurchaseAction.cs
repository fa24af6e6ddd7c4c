/*
 * Sends an App Store in-app purchase receipt. The constructor stores it in the shared message's
 * app_store_inapp_action field, and ProtoMessage returns that same object. The action requires
 * MainMenu | OnMap, turns logging on, and prints its type with the receipt in ToString.
 */
using Planet.Enums;
using ProtoBuf;
using protocol;

namespace Planet.Model.Network.Protobuf.Action
{
  internal class AppStorePurchaseAction : ProtoAction
  {
    public AppStorePurchaseAction(string receipt)
    {
      Msg.app_store_inapp_action = new pAppStoreInappAction()
      {
        receipt = receipt
      };
    }

    public override pMessage.Type ProtoActionType
    {
      get
      {
        return (pMessage.Type) 39;
      }
    }

    protected override IExtensible ProtoMessage
    {
      get
      {
        return (IExtensible) Msg.app_store_inapp_action;
      }
    }

    public override bool Logging
    {
      get
      {
        return true;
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
      return string.Format("{0} [receipt={1}]", (object) this.ProtoActionType, (object) Msg.app_store_inapp_action.receipt);
    }
  }
}
