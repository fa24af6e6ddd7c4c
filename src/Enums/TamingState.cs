using System;


namespace Planet.Enums {
	[Flags]
	public enum TamingState {
		Wild = 0,
		TamedByOtherPlayer = 1,
		TamedByMe = 2,
		// The names the entity pool, the wolf and the ocelot use for the same states.
		NotTamed = Wild,
		WildCat = Wild,
		OwnedByOtherPlayer = TamedByOtherPlayer,
		OwnedByPlayer = TamedByMe,
	}
}
