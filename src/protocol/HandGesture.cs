/*
 * Protobuf enum of the hand gestures sent over the protocol, with wire values 0 to 7.
 */
using ProtoBuf;

namespace protocol
{
	[ProtoContract(Name = @"HandGesture")]
	public enum HandGesture
	{
		[ProtoEnum(Name = @"CHANGE_ITEM")]
		CHANGE_ITEM = 0,
		[ProtoEnum(Name = @"CLICK")]
		CLICK = 1,
		[ProtoEnum(Name = @"HOLD_START")]
		HOLD_START = 2,
		[ProtoEnum(Name = @"HOLD_FINISH")]
		HOLD_FINISH = 3,
		[ProtoEnum(Name = @"CHANGE_ITEM_SLOT")]
		CHANGE_ITEM_SLOT = 4,
		[ProtoEnum(Name = @"START_AIMING")]
		START_AIMING = 5,
		[ProtoEnum(Name = @"STOP_AIMING")]
		STOP_AIMING = 6,
		[ProtoEnum(Name = @"EAT")]
		EAT = 7,
		/// <summary>
		/// These aliases share the values of the wire names, so code can use either spelling. They
		/// have no ProtoEnum name of their own and add no wire values.
		/// </summary>
		Click = CLICK,
		Grab = HOLD_START,
		Put = HOLD_FINISH,
		Swap = CHANGE_ITEM,
		Aim = START_AIMING,
		StopAim = STOP_AIMING,
		Eat = EAT
	}
}
