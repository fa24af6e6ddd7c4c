namespace Planet.View.Particle
{
    /// <summary>
    /// Sparks over lava.
    /// </summary>
    public interface ILavaParticle : IParticle
    {
    }
}
