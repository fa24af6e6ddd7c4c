namespace Planet.View.Particle
{
    /// <summary>
    /// Flame and smoke of a burning furnace.
    /// </summary>
    public interface IFurnaceParticle : IParticle
    {
    }
}
