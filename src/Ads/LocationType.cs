namespace Planet.Ads
{
	/// <summary>
	/// Where in the game a fullscreen ad is asked for; the ads configuration names the locations
	/// each network serves. An unknown name is None.
	/// </summary>
	public enum LocationType
	{
		None,
		Loading,
		MainMenu,
		Teleport
	}
}
