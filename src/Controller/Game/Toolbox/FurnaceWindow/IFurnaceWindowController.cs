using Planet.Controller.Game.Toolbox.ChestWindow;

namespace Planet.Controller.Game.Toolbox.FurnaceWindow
{
	/// <summary>
	/// Window of a furnace: fuel, source and result slots.
	/// </summary>
	public interface IFurnaceWindowController : ITileEntityWindowController
	{
	}
}
