namespace Planet.View.Entity.Mobs
{
    /// <summary>
    /// View of a pig.
    /// </summary>
    public interface IPigMobView : IBreedableMobEntityView
    {
    }
}
