/*
 * Tests whether a GameMenuButtonType value shares at least one set bit with flag.
 */
namespace Planet.Enums.View
{
    public static class GameMenuButtonTypeExtensions
    {
        public static bool HasFlag (this GameMenuButtonType value, GameMenuButtonType flag)
        {
            return (value & flag) != 0;
        }
    }
}
