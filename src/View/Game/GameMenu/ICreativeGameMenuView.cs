/*
 * Game menu variant whose Initialize takes two feature flags and which can disable chunk rent.
 */
namespace Planet.View.Game.GameMenu
{
    public interface ICreativeGameMenuView : IGameMenuView
    {
        void DisableChunkRent();

        void Initialize(bool showChunkListButton, bool supportMap);
    }
}
