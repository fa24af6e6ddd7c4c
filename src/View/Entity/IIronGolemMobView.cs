namespace Planet.View.Entity
{
    /// <summary>
    /// View of an iron golem.
    /// </summary>
    public interface IIronGolemMobView : IMobEntityView
    {
    }
}
