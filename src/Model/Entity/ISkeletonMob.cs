namespace Planet.Model.Entity
{
    /// <summary>
    /// A skeleton.
    /// </summary>
    public interface ISkeletonMob : IMobEntity
    {
    }
}
