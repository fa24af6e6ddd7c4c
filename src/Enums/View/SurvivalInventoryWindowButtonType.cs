/*
 * Buttons of the survival inventory window for armor, crafting and status effects.
 */
namespace Planet.Enums.View
{
    public enum SurvivalInventoryWindowButtonType
    {
        Armor,
        Craft,
        StatusEffect
    }
}
