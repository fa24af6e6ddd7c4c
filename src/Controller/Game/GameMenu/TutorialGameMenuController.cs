using Planet.View.Game.GameMenu;

namespace Planet.Controller.Game.GameMenu
{
    /// <summary>
    /// Survival menu of the tutorial, over its own view.
    /// </summary>
    public class TutorialGameMenuController : SurvivalGameMenuController, ITutorialGameMenuController
    {
        public TutorialGameMenuController(ITutorialGameMenuView view) : base(view)
        {
        }
    }
}
