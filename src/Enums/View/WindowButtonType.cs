/*
 * Roles of a dialog button: positive, negative or neutral.
 */
namespace Planet.Enums.View
{
    public enum WindowButtonType
    {
        Positive,
        Negative,
        Neutral
    }
}
