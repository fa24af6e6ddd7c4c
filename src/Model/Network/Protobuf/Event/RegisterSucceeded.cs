/*
 * Delivers the login credentials issued after registration. Processing forwards them for guest,
 * Facebook and email types alike, and ToString builds a type-specific log line with the auth key
 * masked.
 */
using Planet.Service.Network;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
  internal class RegisterSucceeded : ProtoEvent
  {
    private readonly pRegisterSucceededEvent _event;


    public RegisterSucceeded(pMessage message)
      : base(message)
    {
      if (message.register_succeeded_event != null)
        this._event = message.register_succeeded_event;
    }

    public override pMessage.Type EventType
    {
      get { return pMessage.Type.REGISTER_SUCCEEDED_EVENT; }
    }

    public override bool Logging
    {
      get { return true; }
    }

    public override void ProcessEvent(IProcessEventService processEventService)
    {
      // The three cases make the same call. A credentials type outside them matches no case, so
      // the service is not called.
      switch (_event.login_credentials.type)
      {
        case pCredentialsType.GUEST :
          processEventService.ProcessRegisterSucceeded(_event.login_credentials);
          break;
        case pCredentialsType.FACEBOOK :
          processEventService.ProcessRegisterSucceeded(_event.login_credentials);
          break;
        case pCredentialsType.EMAIL :
          processEventService.ProcessRegisterSucceeded(_event.login_credentials);
          break;
      }
    }

    public override string ToString()
    {
      // Each case prints id and device_id and writes auth_key as ***, so the key itself never
      // reaches the log text. The Facebook line adds fb_id, and the email line repeats the type.
      switch (_event.login_credentials.type)
      {
        case pCredentialsType.GUEST :
          return string.Format("{0}: pCredentialsType.GUEST [id:{1}, device_id:{2}, auth_key:***]", EventType, _event.login_credentials.id, _event.login_credentials.device_id);
        case pCredentialsType.FACEBOOK :
          return string.Format("{0}: pCredentialsType.FACEBOOK [id:{1}, device_id:{2}, auth_key:***, facebook_id:{3}]", EventType, _event.login_credentials.id, _event.login_credentials.device_id, _event.login_credentials.fb_id);
        case pCredentialsType.EMAIL :
          return string.Format("{0}: pCredentialsType.EMAIL [type:{1}, id:{2}, auth_key:***, device_id:{3}]", EventType, _event.login_credentials.type, _event.login_credentials.id, _event.login_credentials.device_id);
      }

      // Returned for any credentials type outside the three cases.
      return "Unsupported login_credentials.type";
    }
  }
}
