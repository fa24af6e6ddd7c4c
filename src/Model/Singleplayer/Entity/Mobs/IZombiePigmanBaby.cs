namespace Planet.Model.Singleplayer.Entity.Mobs
{
    /// <summary>
    /// A baby zombie pigman; it is a baby zombie, without the adult pigman's anger.
    /// </summary>
    public interface IZombiePigmanBaby : IZombieBaby
    {
    }
}
