namespace Planet.View.Game.Toolbox
{
	/// <summary>
	/// Root of the toolbox: the hotbar and its windows.
	/// </summary>
	public interface IToolboxView : IView
	{
	}
}
