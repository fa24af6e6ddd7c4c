namespace Planet.View.Entity
{
    /// <summary>
    /// View of an enderman.
    /// </summary>
    public interface IEndermanMobView : IArmedMobEntityView
    {
    }
}
