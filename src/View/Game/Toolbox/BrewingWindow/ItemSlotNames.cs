namespace Planet.View.Game.Toolbox.BrewingWindow
{
    /// <summary>
    /// Slots of a brewing stand, in the order of its inventory: the ingredient, the three
    /// bottles, then the fuel.
    /// </summary>
    internal enum ItemSlotNames
    {
        Source = 0,
        Result1 = 1,
        Result2 = 2,
        Result3 = 3,
        Fuel = 4
    }
}
