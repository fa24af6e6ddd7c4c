namespace Planet.View.Entity
{
    /// <summary>
    /// View of a falling block.
    /// </summary>
    public interface IFallingBlockEntityView : IMapEntityView
    {
    }
}
