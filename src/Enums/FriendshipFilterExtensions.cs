/*
 * Tests whether a FriendshipFilter value shares any set bit with flag; a zero flag gives false.
 */
namespace Planet.Enums
{
    public static class FriendshipFilterExtensions
    {
        public static bool HasFlag (this FriendshipFilter value, FriendshipFilter flag)
        {
            return (value & flag) != 0;
        }
    }
}
