namespace Planet.View.Entity
{
    /// <summary>
    /// View of a silverfish.
    /// </summary>
    public interface ISilverfishMobView : IMobEntityView
    {
    }
}
