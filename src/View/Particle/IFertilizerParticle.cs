namespace Planet.View.Particle
{
    /// <summary>
    /// Sparkles where fertilizer was used.
    /// </summary>
    public interface IFertilizerParticle : IParticle
    {
    }
}
