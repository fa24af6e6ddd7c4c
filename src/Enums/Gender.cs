/*
 * NotSpecified is at 0, so the default value means not specified.
 */
namespace Planet.Enums {
	public enum Gender {
		NotSpecified = 0,
		Male = 1,
		Female = 2
	}
}
