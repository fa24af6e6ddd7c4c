/*
 * Chooses whether text is drawn with Unity's own fonts or with NGUI fonts.
 */
namespace Planet.Enums.View
{
    public enum FontType
    {
        Unity,
        NGUI
    }
}
