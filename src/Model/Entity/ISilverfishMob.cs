namespace Planet.Model.Entity
{
    /// <summary>
    /// A silverfish.
    /// </summary>
    public interface ISilverfishMob : IMobEntity
    {
    }
}
