namespace Planet.Model.Singleplayer.Entity.Mobs
{
    /// <summary>
    /// A sheep's lamb.
    /// </summary>
    public interface ILamb : ISheep
    {
    }
}
