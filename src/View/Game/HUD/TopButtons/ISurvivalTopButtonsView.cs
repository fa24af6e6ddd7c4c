namespace Planet.View.Game.HUD.TopButtons
{
	/// <summary>
	/// Top buttons view of the survival HUD.
	/// </summary>
	public interface ISurvivalTopButtonsView : ITopButtonsView
	{
	}
}
