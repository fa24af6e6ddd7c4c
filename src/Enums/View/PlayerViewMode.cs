/*
 * Camera view modes: first person, third person, or None, which comes last with value 2.
 */
namespace Planet.Enums.View
{
    public enum PlayerViewMode
    {
        FirstPersonMode,
        ThirdPersonMode,
        None
    }
}
