namespace Planet.Model.Inventory
{
    /// <summary>
    /// Survival inventory: 36 slots the player may change.
    /// </summary>
    public interface IInventorySurvival : IInventoryPlayer
    {
    }
}
