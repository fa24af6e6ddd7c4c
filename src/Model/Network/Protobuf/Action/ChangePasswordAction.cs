/*
 * Builds the password change request from the old and new password. Both are stored in the shared
 * message's change_password_action field, which ProtoMessage returns. The action requires MainMenu
 * and turns logging on.
 */
using Planet.Enums;
using ProtoBuf;
using protocol;

namespace Planet.Model.Network.Protobuf.Action
{
  public class ChangePasswordAction : ProtoAction
  {
    public ChangePasswordAction(string oldPassword, string newPassword)
    {
      pChangePasswordAction changePasswordAction = new pChangePasswordAction()
      {
        old_password = oldPassword,
        new_password = newPassword
      };
      Msg.change_password_action = changePasswordAction;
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
        return (pMessage.Type) 58;
      }
    }

    protected override IExtensible ProtoMessage
    {
      get
      {
        return (IExtensible) Msg.change_password_action;
      }
    }

    public override GameState RequiredGameState
    {
      get
      {
        return GameState.MainMenu;
      }
    }

    /// <summary>
    /// Both passwords are masked, so the text this returns never contains them.
    /// </summary>
    public override string ToString()
    {
      return string.Format("{0}: [oldPassword: ***, newPassword: ***]", (object) this.ProtoMessage);
    }
  }
}
