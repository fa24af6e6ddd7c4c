namespace Planet.View.Entity
{
    /// <summary>
    /// View of a creeper.
    /// </summary>
    public interface ICreeperMobView : IMobEntityView
    {
    }
}
