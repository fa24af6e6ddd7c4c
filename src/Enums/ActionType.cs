/*
 * Click is 1 and the other members follow implicitly, ending with Eat at 7.
 */
namespace Planet.Enums {
	public enum ActionType {
		Click = 1,
		HoldStart ,
		HoldFinish ,
		ChangeItem ,
		StartAiming ,
		StopAiming ,
		Eat ,
	}
}
