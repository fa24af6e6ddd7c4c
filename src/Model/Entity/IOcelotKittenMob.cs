namespace Planet.Model.Entity
{
    /// <summary>
    /// An ocelot's kitten.
    /// </summary>
    public interface IOcelotKittenMob : IOcelotMob
    {
    }
}
