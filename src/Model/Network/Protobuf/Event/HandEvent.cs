/*
 * Translates a hand gesture from an incoming pMessage into an ActionType and passes it with the
 * user id to the service's hand handler, under the EnemyActivity task type. GetActionType maps
 * each listed gesture to one action, and any gesture it does not list falls back to Click.
 */
using Planet.Enums;
using Planet.Service.Network;
using Planet.Tools.Map;
using Planet.Enums.Thread;
using Planet.Tools;
using protocol;
using UnityEngine;

namespace Planet.Model.Network.Protobuf.Event
{
	internal class HandEvent : ProtoEvent
	{
		private readonly pHandEvent _event;

		public HandEvent(pMessage message)
			: base(message)
		{
			if (message.hand_event != null)
			{
				_event = message.hand_event;
			}
		}

		public override pMessage.Type EventType
		{
			get { return pMessage.Type.HAND_EVENT; }
		}

		public override void ProcessEvent(IProcessEventService processEventService)
		{
			ActionType actionType = GetActionType(_event.gesture);
			// Swap maps to ChangeItem, and that action is dropped here without reaching the
			// service.
			if (actionType == ActionType.ChangeItem)
			{
				return;
			}
			
			processEventService.ProcessHandEvent(_event.user_id, actionType);
		}

		public override TaskType TaskType
		{
			get { return TaskType.EnemyActivity; }
		}

		private static ActionType GetActionType(HandGesture gesture)
		{
			switch (gesture)
			{
				case HandGesture.Click:
					return ActionType.Click;
				case HandGesture.Grab:
					return ActionType.HoldStart;
				case HandGesture.Put:
					return ActionType.HoldFinish;
				case HandGesture.Swap:
					return ActionType.ChangeItem;
				case HandGesture.Aim:
					return ActionType.StartAiming;
				case HandGesture.StopAim:
					return ActionType.StopAiming;
				case HandGesture.Eat:
					return ActionType.Eat;
				default:
					return ActionType.Click;
			}
		}
	}
}
