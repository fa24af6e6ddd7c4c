/*
 * Declares the wire enum for mob animation states. Nineteen members are numbered 0 through 18,
 * each with its own ProtoEnum name. They are followed by twelve alias members that reuse those
 * values and carry no ProtoEnum name of their own.
 */
using ProtoBuf;

namespace protocol
{
	[ProtoContract(Name = @"pMobAnimation")]
	public enum pMobAnimation
	{
		[ProtoEnum(Name = @"NONE")]
		NONE = 0,
		[ProtoEnum(Name = @"MOB_ANIM_STAND")]
		MOB_ANIM_STAND = 1,
		[ProtoEnum(Name = @"MOB_ANIM_STAND_IDLE")]
		MOB_ANIM_STAND_IDLE = 2,
		[ProtoEnum(Name = @"MOB_ANIM_WALK")]
		MOB_ANIM_WALK = 3,
		[ProtoEnum(Name = @"MOB_ANIM_RUN")]
		MOB_ANIM_RUN = 4,
		[ProtoEnum(Name = @"MOB_ANIM_JUMP")]
		MOB_ANIM_JUMP = 5,
		[ProtoEnum(Name = @"MOB_ANIM_EAT")]
		MOB_ANIM_EAT = 6,
		[ProtoEnum(Name = @"MOB_ANIM_SIT_IDLE")]
		MOB_ANIM_SIT_IDLE = 7,
		[ProtoEnum(Name = @"TAME_SITTING")]
		TAME_SITTING = 8,
		[ProtoEnum(Name = @"MOB_ANIM_SWELLING")]
		MOB_ANIM_SWELLING = 9,
		[ProtoEnum(Name = @"MOB_ANIM_BOW")]
		MOB_ANIM_BOW = 10,
		[ProtoEnum(Name = @"MOB_ANIM_ATTACK_RANGED")]
		MOB_ANIM_ATTACK_RANGED = 11,
		[ProtoEnum(Name = @"Attack")]
		Attack = 12,
		[ProtoEnum(Name = @"Damage")]
		Damage = 13,
		[ProtoEnum(Name = @"HEART")]
		HEART = 14,
		[ProtoEnum(Name = @"RotateLeftState")]
		RotateLeftState = 15,
		[ProtoEnum(Name = @"RotateRightState")]
		RotateRightState = 16,
		[ProtoEnum(Name = @"_1")]
		_1 = 17,
		[ProtoEnum(Name = @"_5")]
		_5 = 18,
		/// <summary>
		/// Each alias is the same integer as its target, so a comparison against IdleAnimation also
		/// matches MOB_ANIM_STAND. Only the number is encoded on the wire, and Enum.ToString on a
		/// shared value may return any of its names.
		/// </summary>
		IdleAnimation = MOB_ANIM_STAND,
		MOB_ANIMATION_GENERIC = MOB_ANIM_STAND,
		MobEatEnd = MOB_ANIM_STAND,
		IdleState = MOB_ANIM_STAND_IDLE,
		PanicState = MOB_ANIM_RUN,
		MOB_ANIMATION_EAT_GRASS = MOB_ANIM_EAT,
		MobEatBegin = MOB_ANIM_EAT,
		MobSitBegin = MOB_ANIM_SIT_IDLE,
		Sitting = TAME_SITTING,
		MOB_ANIMATION_ATTACK = MOB_ANIM_SWELLING,
		MobAnimationBowPull = MOB_ANIM_BOW,
		ArmSwing = MOB_ANIM_ATTACK_RANGED
	}
}
