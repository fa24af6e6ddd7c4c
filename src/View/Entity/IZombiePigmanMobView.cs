namespace Planet.View.Entity
{
    /// <summary>
    /// View of a zombie pigman.
    /// </summary>
    public interface IZombiePigmanMobView : IArmoredMobEntityView
    {
    }
}
