namespace Planet.View.Entity
{
    /// <summary>
    /// View of a ghast.
    /// </summary>
    public interface IGhastMobView : IMobEntityView
    {
    }
}
