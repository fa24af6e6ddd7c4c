/*
 * Names the furnace window's three slots, numbered 0 to 2. Unlike the brewing buttons, Fuel here
 * is 1.
 */
namespace Planet.Enums.View
{
    public enum FurnaceButtonType
    {
        Source,
        Fuel,
        Result
    }
}
