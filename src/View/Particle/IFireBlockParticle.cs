namespace Planet.View.Particle
{
    /// <summary>
    /// Smoke over a fire block.
    /// </summary>
    public interface IFireBlockParticle : IParticle
    {
    }
}
