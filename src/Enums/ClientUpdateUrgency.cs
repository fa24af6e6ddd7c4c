/*
 * Implicit values 0 to 2, from None up to Critical.
 */
namespace Planet.Enums {
	public enum ClientUpdateUrgency {
		None,
		Recommended,
		Critical
	}
}
