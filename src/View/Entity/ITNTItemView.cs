namespace Planet.View.Entity
{
    /// <summary>
    /// View of a primed TNT block.
    /// </summary>
    public interface ITNTItemView : IMapEntityView
    {
    }
}
