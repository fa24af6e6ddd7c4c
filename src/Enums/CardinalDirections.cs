/*
 * Six directions numbered 0 to 5, then None at 6 and All at 7.
 */
namespace Planet.Enums {
	public enum CardinalDirections {
		North = 0,
		South = 1,
		East = 2,
		West = 3,
		Top = 4,
		Bottom = 5,
		None = 6,
		All = 7,
	}
}
