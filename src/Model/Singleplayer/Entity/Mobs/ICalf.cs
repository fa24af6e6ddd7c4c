namespace Planet.Model.Singleplayer.Entity.Mobs
{
    /// <summary>
    /// A cow's calf.
    /// </summary>
    public interface ICalf : ICow
    {
    }
}
