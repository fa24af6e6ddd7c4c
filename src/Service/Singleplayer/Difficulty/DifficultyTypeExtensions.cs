/*
 * Maps the Normal and Peaceful difficulty values to their localized singleplayer labels and throws
 * ArgumentOutOfRangeException for any other value.
 */
namespace Planet.Service.Singleplayer.Difficulty
{
    public static class DifficultyTypeExtensions
    {
        public static string ToLocalizedString(this DifficultyType status)
        {
            switch (status)
            {
                case DifficultyType.Normal:
                    return Enums.LangResources.SinglePlayer.Normal;
                case DifficultyType.Peaceful:
                    return Enums.LangResources.SinglePlayer.Peaceful;
                default:
                    throw new System.ArgumentOutOfRangeException("status", status, null);
            }
        }
    }
}
