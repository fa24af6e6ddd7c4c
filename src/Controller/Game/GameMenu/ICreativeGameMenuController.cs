/*
 * Extends the game menu for creative mode with chunk-list and map support at initialization and a
 * call that disables chunk renting.
 */
namespace Planet.Controller.Game.GameMenu
{
    public interface ICreativeGameMenuController : IGameMenuController
    {
        void DisableChunkRent();

        void Initialize(bool showChunkListButton, bool supportMap);
    }
}
