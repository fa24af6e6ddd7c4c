namespace Planet.Service.Singleplayer.AITask
{
    /// <summary>
    /// Makes a creeper swell and explode near its target.
    /// </summary>
    public interface IEntityAICreeperExplosion : IEntityAIBase
    {
    }
}
