namespace Planet.View.Game.HUD.TopButtons
{
	/// <summary>
	/// Top buttons view of the singleplayer survival HUD.
	/// </summary>
	public interface ISingleplayerSurvivalTopButtonsView : ISurvivalTopButtonsView
	{
	}
}
