namespace Planet.View.Game.Toolbox
{
	/// <summary>
	/// Window of the toolbox that can move aside for a banner.
	/// </summary>
	public interface IToolboxViewBase : IOffsettableView
	{
	}
}
