namespace Planet.View.Particle
{
    /// <summary>
    /// Sparkles around a private chest.
    /// </summary>
    public interface IPrivateChestParticle : IParticle
    {
    }
}
