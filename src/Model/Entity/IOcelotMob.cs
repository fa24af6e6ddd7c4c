namespace Planet.Model.Entity
{
    /// <summary>
    /// An ocelot.
    /// </summary>
    public interface IOcelotMob : ITamableMobEntity
    {
    }
}
