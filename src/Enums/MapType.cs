/*
 * Map layouts: Original 0 and Islands 1.
 */
namespace Planet.Enums {
public enum MapType {
	Original = 0,
	Islands = 1
}
}
