namespace Planet.View.Entity.Mobs
{
    /// <summary>
    /// View of an ocelot's kitten.
    /// </summary>
    public interface IOcelotKittenMobView : IOcelotMobView
    {
    }
}
