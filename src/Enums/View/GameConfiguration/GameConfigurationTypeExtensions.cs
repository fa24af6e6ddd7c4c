/*
 * Tests whether a GameConfigurationType value shares any set bit with flag, unlike Enum.HasFlag,
 * which needs all of them.
 */
namespace Planet.Enums.View.GameConfiguration
{
    public static class GameConfigurationTypeExtensions
    {
        public static bool HasFlag (this GameConfigurationType value, GameConfigurationType flag)
        {
            return (value & flag) != 0;
        }
    }
}
