namespace Planet.Model.Singleplayer.Entity.Mobs
{
    /// <summary>
    /// A rabbit's young.
    /// </summary>
    public interface IRabbitChild : IRabbit
    {
    }
}
