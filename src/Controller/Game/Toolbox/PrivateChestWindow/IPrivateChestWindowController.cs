using Planet.Controller.Game.Toolbox.ChestWindow;

namespace Planet.Controller.Game.Toolbox.PrivateChestWindow
{
    /// <summary>
    /// Window of the player's private chest.
    /// </summary>
    public interface IPrivateChestWindowController : IChestWindowController
    {
    }
}
