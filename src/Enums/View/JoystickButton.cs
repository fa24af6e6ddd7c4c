/*
 * Parts of a joystick: its centre and the four directions of movement.
 */
namespace Planet.Enums.View
{
    internal enum JoystickButton
    {
        Center,
        Forward,
        Backward,
        Left,
        Right
    }
}
