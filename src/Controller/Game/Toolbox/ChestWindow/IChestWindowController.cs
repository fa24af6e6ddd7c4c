namespace Planet.Controller.Game.Toolbox.ChestWindow
{
    /// <summary>
    /// Window of a chest's slots next to the player's inventory.
    /// </summary>
    public interface IChestWindowController : ITileEntityWindowController
    {
    }
}
