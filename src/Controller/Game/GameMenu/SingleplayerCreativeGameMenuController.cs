using Planet.View.Game.GameMenu;

namespace Planet.Controller.Game.GameMenu
{
    /// <summary>
    /// Creative menu of a singleplayer game, over its own view.
    /// </summary>
    public class SingleplayerCreativeGameMenuController : CreativeGameMenuController, ISingleplayerCreativeGameMenuController
    {
        public SingleplayerCreativeGameMenuController(ISingleplayerCreativeGameMenuView view) : base(view)
        {
        }
    }
}
