using System;

namespace Planet.Enums.Environment {
	/// <summary>
	/// Weather kind. Clear is 3, not 0.
	/// </summary>
	public enum WeatherType {
		Rain = 0,
		Snow = 1,
		Thunder = 2,
		Clear = 3,
		// A chunk where nothing falls.
		NoRaining = 4
	}
}
