/*
 * Three outcomes, ordered from fully surrounded to not surrounded.
 */
namespace Planet.Enums {
	public enum CheckChunksAroundResult {
		Surrounded = 0,
		SurroundedWithStubs = 1,
		NotSurrounded = 2
	}
}
