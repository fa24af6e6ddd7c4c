namespace Planet.View.Game.HUD.TopButtons
{
	/// <summary>
	/// Top buttons view of the creative HUD.
	/// </summary>
	public interface ICreativeTopButtonsView : ITopButtonsView
	{
	}
}
