namespace Planet.View.Entity
{
    /// <summary>
    /// View of a mob of a kind this client does not know.
    /// </summary>
    public interface IUnknownMobView : IMobEntityView
    {
    }
}
