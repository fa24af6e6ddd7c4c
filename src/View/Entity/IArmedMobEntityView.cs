namespace Planet.View.Entity
{
    /// <summary>
    /// Mob view that holds an item in its hand.
    /// </summary>
    public interface IArmedMobEntityView : IMobEntityView
    {
    }
}
