namespace Planet.Enums {
	/// <summary>
	/// Which part of the owned rooms window is showing: the create/edit panel, one of the two room
	/// lists, or the own maps.
	/// </summary>
	public enum OwnedRoomWindowState {
		Create = 0,
		Creative = 1,
		Survival = 2,
		OwnMaps = 3
	}
}
