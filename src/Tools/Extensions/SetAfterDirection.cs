/*
 * Lists four placement directions: bottom, top, left and right.
 */
namespace Planet.Tools.Extensions
{
    public enum SetAfterDirection
    {
        Bottom,
        Top,
        Left,
        Right
    }
}
