/*
 * Two chunk request strategies: Simple 0 and Extended 1.
 */
namespace Planet.Enums {
	public enum RequestChunksAlgorithm {
		Simple,
		Extended
	}
}
