/*
 * Stands for a successful logout. It carries no payload, turns Logging on, and calls the service's
 * logout-succeeded handler with no arguments.
 */
using protocol;
using Planet.Service.Network;
using Planet.Tools;

namespace Planet.Model.Network.Protobuf.Event
{
  class LogoutSucceeded : ProtoEvent
  {

    public override pMessage.Type EventType
    {
      get { return pMessage.Type.LOGOUT_SUCCEEDED_EVENT; }
    }

    public override bool Logging
    {
      get { return true; }
    }

    public LogoutSucceeded(pMessage message) : base(message)
    {
    }

    public override void ProcessEvent(IProcessEventService processEventService)
    {
      processEventService.ProcessLogoutSucceeded();
    }
  }
}
