namespace Planet.View.Entity
{
    /// <summary>
    /// View of a chicken.
    /// </summary>
    public interface IChickenMobView : IBreedableMobEntityView
    {
    }
}
