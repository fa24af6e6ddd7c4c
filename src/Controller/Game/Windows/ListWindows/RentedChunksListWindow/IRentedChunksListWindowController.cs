/*
 * Lists rented chunks relative to a reference chunk position. Closed reports an action type, chunk
 * positions, an int, a long, a string and a bool.
 */
using System.Collections.Generic;
using Planet.Enums.View;
using Planet.Tools.Map;
using Planet.View.Entity;

namespace Planet.Controller.Game.Windows.ListWindows.RentedChunksListWindow
{
    public interface IRentedChunksListWindowController : IInteractableViewController
    {
        void Show (Vector2i referencePoint);

        event Action<RentedChunksListWindowActionType, List<Vector2i>, int, long, string, bool> Closed;
    }
}
