namespace Planet.View.Entity
{
    /// <summary>
    /// View of a cow.
    /// </summary>
    public interface ICowMobView : IBreedableMobEntityView
    {
    }
}
