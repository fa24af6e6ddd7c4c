/*
 * Light channels: Sky at 0 and Block at 1.
 */
namespace Planet.Enums {
	public enum LightType {
		Sky = 0,
		Block = 1,
	}
}
