namespace Planet.Enums {
	// WARNING! DO NOT REARRANGE THESE ELEMENTS IN THIS ENUM. Add new elements only at the end.
	public enum Skin {
		/// <summary>
		/// Values are implicit indexes from 0, so Queen is 23.
		/// </summary>
		Red,
		Sensei,
		Military,
		Pirate,
		Cop,
		EagleEye,
		Flash,
		Bee,
		Robo,
		Tux,
		Emily,
		Diana,
		Jessica,
		Victoria,
		Rachel,
		Jennifer,
		Lily,
		Mary,
		Caroline,
		Vanessa,
		Vampire,
		Zombie,
		King,
		Queen
	}
}
