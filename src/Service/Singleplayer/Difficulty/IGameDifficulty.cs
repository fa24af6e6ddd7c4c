/*
 * Defines the Normal and Peaceful difficulty types, and an interface that exposes the current
 * type, a PeacefulMode flag and a setter method.
 */
namespace Planet.Service.Singleplayer.Difficulty
{
    public enum DifficultyType
    {
        Normal,
        Peaceful
    }
    public interface IGameDifficulty
    {
        DifficultyType CurrentDifficulty { get; }

        bool PeacefulMode { get; }

		void SetCurrentDifficultyType(DifficultyType type);
    }
}
