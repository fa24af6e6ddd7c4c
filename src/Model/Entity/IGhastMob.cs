namespace Planet.Model.Entity
{
    /// <summary>
    /// A ghast.
    /// </summary>
    public interface IGhastMob : IMobEntity
    {
    }
}
