/*
 * Tutorial steps 0 to 9, ending with Finish.
 */
namespace Planet.Enums {
	public enum TutorialGoalType {
		Movement = 0,
		Look = 1,
		Jump = 2,
		Dig = 3,
		Mine = 4,
		Craft = 5,
		Drop = 6,
		Chest = 7,
		PutBlock = 8,
		Finish = 9
	}
}
