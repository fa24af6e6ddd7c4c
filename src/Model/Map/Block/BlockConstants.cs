namespace Planet.Model.Map.Block
{
	/// <summary>
	/// Light byte given to the solid blocks the terrain generator lays: full sky light in the low
	/// nibble, block light 1 in the high one.
	/// </summary>
	public static class BlockConstants
	{
		public const byte SOLID = 31;
	}
}
