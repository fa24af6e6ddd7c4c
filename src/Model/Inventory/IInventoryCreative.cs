namespace Planet.Model.Inventory
{
    /// <summary>
    /// Creative inventory: a fixed set of slots the player may not change.
    /// </summary>
    public interface IInventoryCreative : IInventoryPlayer
    {
    }
}
