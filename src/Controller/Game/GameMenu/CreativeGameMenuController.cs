using Planet.View.Game.GameMenu;

namespace Planet.Controller.Game.GameMenu
{
    /// <summary>
    /// Creative menu; chunk rental and map buttons follow what the game allows.
    /// </summary>
    public class CreativeGameMenuController : GameMenuController, ICreativeGameMenuController
    {
        private readonly ICreativeGameMenuView _view;

        public CreativeGameMenuController(ICreativeGameMenuView view) : base(view)
        {
            _view = view;
        }

        public void DisableChunkRent()
        {
            _view.DisableChunkRent();
        }

        public void Initialize(bool showChunkListButton, bool supportMap)
        {
            _view.Initialize(showChunkListButton, supportMap);
        }
    }
}
