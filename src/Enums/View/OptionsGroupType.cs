/*
 * Groups that the settings are split into, numbered 0 to 5 in the order listed.
 */
namespace Planet.Enums.View
{
    public enum OptionsGroupType
    {
        ParentalControl,
        Profile,
        GraphicsAndSound,
        Controls,
        RentChunk,
        TexturePack
    }
}
