namespace Planet.View.Game.HUD.TopButtons
{
	/// <summary>
	/// Top buttons view of the singleplayer creative HUD.
	/// </summary>
	public interface ISingleplayerCreativeTopButtonsView : ICreativeTopButtonsView
	{
	}
}
