namespace Planet.View.Entity
{
    /// <summary>
    /// View of a baby zombie pigman.
    /// </summary>
    public interface IZombiePigmanBabyMobView : IArmoredMobEntityView
    {
    }
}
