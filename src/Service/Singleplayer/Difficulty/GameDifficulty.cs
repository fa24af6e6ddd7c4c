/*
 * Holds the chosen difficulty; until SetCurrentDifficultyType runs it is the enum's default value,
 * and PeacefulMode only compares it with Peaceful.
 */
namespace Planet.Service.Singleplayer.Difficulty
{
	public class GameDifficulty : IGameDifficulty
	{
		public GameDifficulty()
		{
		}

		public DifficultyType CurrentDifficulty
		{
			get;
			private set;
		}

		public bool PeacefulMode
		{
			get
			{
				return CurrentDifficulty == DifficultyType.Peaceful;
			}
		}

		public void SetCurrentDifficultyType(DifficultyType type)
		{
			CurrentDifficulty = type;
		}
	}
}
