/*
 * Numbers AI behaviour kinds explicitly from 1 to 20 in alphabetical order. Zero is not a member,
 * so default(AIActionType) has no name.
 */
namespace Planet.Enums {
	public enum AIActionType {
		ArrowAttack = 1,
		AttackOnCollide = 2,
		BreakDoor = 3,
		DoorInteract = 4,
		EatGrass = 5,
		FleeSun = 6,
		FollowParent = 7,
		HurtByTarget = 8,
		LeapAtTarget = 9,
		LookIdle = 10,
		Mate = 11,
		MoveTowardsRestriction = 12,
		NearestAttackableTarget = 13,
		NearestAttackableTargetByLightLevel = 14,
		Panic = 15,
		RestrictSun = 16,
		Swimming = 17,
		Tempt = 18,
		Wander = 19,
		WatchClosest = 20,
	}
}
