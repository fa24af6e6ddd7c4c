namespace Planet.Service.Singleplayer
{
	/// <summary>
	/// Ids of the items the single-player actions test for, as the item factory makes them.
	/// </summary>
	public static class Items
	{
		public const short AIR = 0;
		public const short BOW = 261;
		public const short ARROW = 262;
		public const short BUCKET = 325;
		public const short SNOW_BALL = 332;
		public const short MILK_BUCKET = 335;
		public const short EGG = 344;
		public const short FISHING_ROD = 346;
		public const short SPLASH_POTION = 438;
	}
}
