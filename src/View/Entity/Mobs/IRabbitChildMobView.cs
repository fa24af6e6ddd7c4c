namespace Planet.View.Entity.Mobs
{
    /// <summary>
    /// View of a rabbit's young.
    /// </summary>
    public interface IRabbitChildMobView : IRabbitMobView
    {
    }
}
