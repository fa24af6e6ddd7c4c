/*
 * A survival inventory window for the tutorial that adds only its craft button transform.
 */
using Planet.Controller.Game.Toolbox.SurvivalInventoryWindow.SurvivalInventoryWindow;
using Uniject;

namespace Planet.Controller.Game.Toolbox.InventoryWindow.TutorialInventoryWindow
{
    public interface ITutorialInventoryWindowController : ISurvivalInventoryWindowController
    {
        ITransform CraftButton { get; }
    }
}
