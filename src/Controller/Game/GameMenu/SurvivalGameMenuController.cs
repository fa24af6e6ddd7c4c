using Planet.View.Game.GameMenu;

namespace Planet.Controller.Game.GameMenu
{
    /// <summary>
    /// Survival menu, with the respawn button.
    /// </summary>
    public class SurvivalGameMenuController : GameMenuController, ISurvivalGameMenuController
    {
        public SurvivalGameMenuController(ISurvivalGameMenuView view) : base(view)
        {
        }
    }
}
