/*
 * A dialog window whose extra Show takes the death message, a chunk position and whether the
 * creative button appears.
 */
using Planet.Controller.Shared.Windows.DialogWindow;
using Planet.Tools.Map;

namespace Planet.Controller.Game.Survival
{
    public interface IDieWindowController : IDialogWindowController
    {
        void Show(string deathMessage, Vector2i chunkPosition, bool showCreativeButton);
    }
}
