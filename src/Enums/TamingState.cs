using System;


namespace Planet.Enums {
	[Flags]
	public enum TamingState {
		Wild = 0,
		TamedByOtherPlayer = 1,
		TamedByMe = 2,
	}
}
