/*
 * Tests whether an OptionsItemType value and flag have any set bit in common.
 */
namespace Planet.Enums.View
{
    public static class OptionsItemTypeExtensions
    {
        public static bool HasFlag (this OptionsItemType value, OptionsItemType flag)
        {
            return (value & flag) != 0L;
        }
    }
}
