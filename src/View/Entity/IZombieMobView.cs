namespace Planet.View.Entity
{
    /// <summary>
    /// View of a zombie.
    /// </summary>
    public interface IZombieMobView : IArmoredMobEntityView
    {
    }
}
