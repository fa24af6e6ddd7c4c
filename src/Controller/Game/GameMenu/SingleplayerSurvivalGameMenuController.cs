using Planet.View.Game.GameMenu;

namespace Planet.Controller.Game.GameMenu
{
    /// <summary>
    /// Survival menu of a singleplayer game, over its own view.
    /// </summary>
    public class SingleplayerSurvivalGameMenuController : GameMenuController, ISingleplayerSurvivalGameMenuController
    {
        public SingleplayerSurvivalGameMenuController(ISingleplayerSurvivalGameMenuView view) : base(view)
        {
        }
    }
}
