/*
 * Six faces numbered 0 to 5, which CubeFaceMask and CubeFaceXorMask shift into bits.
 */
namespace Planet.Enums {
	public enum CubeFace {
		Front = 0,
		Back = 1,
		Right = 2,
		Left = 3,
		Top = 4,
		Bottom = 5
	}
}
