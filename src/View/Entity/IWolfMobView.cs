namespace Planet.View.Entity
{
    /// <summary>
    /// View of a wolf.
    /// </summary>
    public interface IWolfMobView : ITamableMobEntityView
    {
    }
}
