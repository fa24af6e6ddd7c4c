namespace Planet.Model.Singleplayer.Entity.Mobs
{
    /// <summary>
    /// An ocelot's kitten.
    /// </summary>
    public interface IOcelotKitten : IOcelot
    {
    }
}
