/*
 * Flag set of atlases stored as a short, with nine bits from 1 to 256. FireAtlas at 256 does not
 * fit in a byte.
 */
using System;

namespace Planet.Enums {
#pragma warning disable RECS0125 // Merge consecutive [Flags] attributes
	[Flags]
#pragma warning restore RECS0125 // Merge consecutive [Flags] attributes
	public enum AtlasType : short {
		None = 0,
		Opaque = 1 << 0,
		Transparent = 1 << 1,
		Translucent = 1 << 2,
		Water = 1 << 3,
		DiagonalWater = 1 << 4,
		Lava = 1 << 5,
		DiagonalLava = 1 << 6,
		Transparent2Side = 1 << 7,
		FireAtlas = 1 << 8,
	}
}
