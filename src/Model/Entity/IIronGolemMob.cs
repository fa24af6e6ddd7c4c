namespace Planet.Model.Entity
{
    /// <summary>
    /// An iron golem.
    /// </summary>
    public interface IIronGolemMob : ITamableMobEntity
    {
    }
}
