namespace Planet.View.Entity
{
    /// <summary>
    /// View of a sheep.
    /// </summary>
    public interface ISheepMobView : IBreedableMobEntityView
    {
    }
}
