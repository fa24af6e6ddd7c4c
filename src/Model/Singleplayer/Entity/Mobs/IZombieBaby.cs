namespace Planet.Model.Singleplayer.Entity.Mobs
{
    /// <summary>
    /// A baby zombie.
    /// </summary>
    public interface IZombieBaby : IZombie
    {
    }
}
