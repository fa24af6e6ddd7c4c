/*
 * Used, with an int, in the ads manager's banner configuration.
 */
namespace Planet.Ads
{
    public enum OffsetDirection
    {
        None,
        Top,
        Bottom
    }
}
