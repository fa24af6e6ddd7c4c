/*
 * Byte flags: the faces take 1 to 32, Empty is 0, and Undefined uses the top bit, 128.
 */
using System;

namespace Planet.Enums {
	[Flags]
	public enum CubeFaceMask : byte {
		Empty = 0,
		Front = 1 << (int)CubeFace.Front,
		Back = 1 << (int)CubeFace.Back,
		Right = 1 << (int)CubeFace.Right,
		Left = 1 << (int)CubeFace.Left,
		Top = 1 << (int)CubeFace.Top,
		Bottom = 1 << (int)CubeFace.Bottom,
		Undefined = 128,
	}
}
