namespace Planet.Controller.Game.Toolbox.InventoryWindow.CreativeInventoryWindow
{
    /// <summary>
    /// Creative inventory window: every block and item, unchangeable.
    /// </summary>
    public interface ICreativeInventoryWindowController : IInventoryWindowController
    {
    }
}
