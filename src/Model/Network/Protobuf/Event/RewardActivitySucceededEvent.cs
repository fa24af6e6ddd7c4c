/*
 * Reports a granted task reward. Processing forwards reward_coins to the service, and the event is
 * logged with that amount.
 */
using Planet.Service.Network;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
  internal class RewardActivitySucceededEvent : ProtoEvent
  {
    /// <summary>
    /// Null unless the message includes the reward payload; both ProcessEvent and ToString read
    /// reward_coins from it.
    /// </summary>
    private readonly pRewardTaskSucceededEvent _event;
    public RewardActivitySucceededEvent(pMessage message) : base(message)
    {
      if (message.reward_task_succeeded_event != null)
      {
        _event = message.reward_task_succeeded_event;
      }
    }

    public override pMessage.Type EventType
    {
      get { return pMessage.Type.REWARD_TASK_SUCCEEDED_EVENT; }
    }

    public override void ProcessEvent(IProcessEventService processEventService)
    {
      processEventService.ProcessRewardActivitySucceededEvent(_event.reward_coins);
    }

    public override bool Logging
    {
        get { return true; }
    }

    public override string ToString()
    {
        return string.Format("{0}: reward_coins:{1}", EventType, _event.reward_coins);
    }
  }
}
