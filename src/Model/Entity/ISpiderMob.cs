namespace Planet.Model.Entity
{
    /// <summary>
    /// A spider.
    /// </summary>
    public interface ISpiderMob : IMobEntity
    {
    }
}
