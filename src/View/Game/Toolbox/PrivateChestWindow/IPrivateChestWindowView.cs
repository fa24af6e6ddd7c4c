using Planet.View.Game.Toolbox.ChestWindow;

namespace Planet.View.Game.Toolbox.PrivateChestWindow
{
	/// <summary>
	/// Window view of the player's private chest.
	/// </summary>
	public interface IPrivateChestWindowView : IChestWindowView
	{
	}
}
