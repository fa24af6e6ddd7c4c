/*
 * Each value is 0xFF with one face bit cleared; for example, Top is 255 ^ 16 = 239. AND-ing a
 * CubeFaceMask with it clears only that face's bit.
 */
using System;

namespace Planet.Enums {
#pragma warning disable RECS0125 // Merge consecutive [Flags] attributes
	[Flags]
#pragma warning restore RECS0125 // Merge consecutive [Flags] attributes
	public enum CubeFaceXorMask : int {
		Front= 0xFF ^ (1 << (int)CubeFace.Front),
		Back = 0xFF ^ (1 << (int)CubeFace.Back),
		Right = 0xFF ^ (1 << (int)CubeFace.Right),
		Left = 0xFF ^ (1 << (int)CubeFace.Left),
		Top = 0xFF ^ (1 << (int)CubeFace.Top),
		Bottom = 0xFF ^ (1 << (int)CubeFace.Bottom),
	}
}
