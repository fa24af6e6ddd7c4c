namespace Planet.View.Entity
{
    /// <summary>
    /// Breedable mob view that can be tamed.
    /// </summary>
    public interface ITamableMobEntityView : IBreedableMobEntityView
    {
    }
}
