/*
 * Block shape kinds used as plain ordinals, since this enum carries no Flags attribute.
 */
using System;

namespace Planet.Enums {
#pragma warning disable RECS0125 // Merge consecutive [Flags] attributes
	public enum BlockType {
#pragma warning restore RECS0125 // Merge consecutive [Flags] attributes
		/// <summary>
		/// Implicit values 0 to 3.
		/// </summary>
		Cube,
		Flat,
		Stairs,
		Custom
	}
}
