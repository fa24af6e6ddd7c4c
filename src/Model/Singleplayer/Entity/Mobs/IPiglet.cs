namespace Planet.Model.Singleplayer.Entity.Mobs
{
    /// <summary>
    /// A pig's piglet.
    /// </summary>
    public interface IPiglet : IPig
    {
    }
}
