namespace Planet.View.Game.HUD.TopButtons
{
	/// <summary>
	/// Top buttons view of the tutorial HUD.
	/// </summary>
	public interface ITutorialTopButtonsView : ISurvivalTopButtonsView
	{
	}
}
