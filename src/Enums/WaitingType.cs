/*
 * None is at 0, followed by four wait kinds from 1 to 4.
 */
namespace Planet.Enums {
	public enum WaitingType {
		None = 0,
		Connecting = 1,
		Teleporting = 2,
		Respawning = 3,
		Saving = 4,
	}
}
