/*
 * The base for every toolbox window: an interactable view controller with one Initialize call.
 */
using Planet.Controller.Shared.Windows.DialogWindow;

namespace Planet.Controller.Game.Toolbox.CraftWindow
{
    public interface IToolboxWindowController : IInteractableViewController
    {
        void Initialize();
    }
}
