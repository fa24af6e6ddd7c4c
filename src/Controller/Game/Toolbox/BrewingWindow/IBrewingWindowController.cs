using Planet.Controller.Game.Toolbox.ChestWindow;

namespace Planet.Controller.Game.Toolbox.BrewingWindow
{
	/// <summary>
	/// Window of a brewing stand: fuel, source and result slots.
	/// </summary>
	public interface IBrewingWindowController : ITileEntityWindowController
	{
	}
}
