/*
 * Names the brewing window's buttons. The values are explicit and not consecutive (Fuel is 4), so
 * any int cast must use these exact numbers.
 */
namespace Planet.Enums.View
{
    public enum BrewingButtonType
    {
        Source = 0,
        Result = 1,
        Fuel = 4
    }
}
