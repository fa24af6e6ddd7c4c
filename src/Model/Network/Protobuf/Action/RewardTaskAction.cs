/*
 * Claims the reward for a payable task identified by pPayableTaskType. It is allowed in MainMenu
 * and OnMap with logging on, and ToString prints the message object and the task type.
 */
using Planet.Enums;
using ProtoBuf;
using protocol;

namespace Planet.Model.Network.Protobuf.Action
{
    internal class RewardTaskAction : ProtoAction
    {
        public RewardTaskAction(pPayableTaskType type)
        {
            // The enum value is copied without any check.
            var message = new pRewardTaskAction {task_type = type};
            Msg.reward_task_action = message;
        }

        public override pMessage.Type ProtoActionType
        {
            get { return pMessage.Type.REWARD_TASK_ACTION; }
        }

        protected override IExtensible ProtoMessage
        {
            get { return Msg.reward_task_action; }
        }

        public override GameState RequiredGameState
        {
            get { return GameState.MainMenu | GameState.OnMap; }
        }

        public override bool Logging { get { return true; } }

        public override string ToString()
        {
            return string.Format("{0}: task_type:{1}]", ProtoMessage, Msg.reward_task_action.task_type);
        }
    }
}
