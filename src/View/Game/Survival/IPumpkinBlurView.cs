namespace Planet.View.Game.Survival
{
	/// <summary>
	/// Pumpkin overlay drawn over the screen.
	/// </summary>
	public interface IPumpkinBlurView : IView
	{
	}
}
