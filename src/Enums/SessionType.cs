/*
 * None is at 0, then Guest, Facebook and Email take 1 to 3.
 */
namespace Planet.Enums {
	public enum SessionType {
		None,
		Guest,
		Facebook,
		Email,
	}
}
