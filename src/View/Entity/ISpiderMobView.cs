namespace Planet.View.Entity
{
    /// <summary>
    /// View of a spider.
    /// </summary>
    public interface ISpiderMobView : IMobEntityView
    {
    }
}
