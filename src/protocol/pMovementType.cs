/*
 * Wire enum of movement modes numbered 0 to 6, with seven alias names mapped onto those values; an
 * alias and its target compare equal and serialize as the same number.
 */
using ProtoBuf;

namespace protocol
{
	[ProtoContract(Name = @"pMovementType")]
	public enum pMovementType
	{
		[ProtoEnum(Name = @"STANDING")]
		STANDING = 0,
		[ProtoEnum(Name = @"WALKING")]
		WALKING = 1,
		[ProtoEnum(Name = @"SPRINT_RUNNING")]
		SPRINT_RUNNING = 2,
		[ProtoEnum(Name = @"JUMPING")]
		JUMPING = 3,
		[ProtoEnum(Name = @"SPRINT_JUMPING")]
		SPRINT_JUMPING = 4,
		[ProtoEnum(Name = @"CRAWLING")]
		CRAWLING = 5,
		[ProtoEnum(Name = @"SWIMMING")]
		SWIMMING = 6,
		movement_type_stand = STANDING,
		Walk = WALKING,
		movement_type_move = WALKING,
		movement_type_jump = JUMPING,
		movement_type_sneak = CRAWLING,
		LowMovement = CRAWLING,
		movement_type_water = SWIMMING
	}
}
