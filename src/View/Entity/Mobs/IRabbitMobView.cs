namespace Planet.View.Entity.Mobs
{
    /// <summary>
    /// View of a rabbit.
    /// </summary>
    public interface IRabbitMobView : IBreedableMobEntityView
    {
    }
}
