namespace Planet.View.Particle
{
    /// <summary>
    /// Flame and smoke over a torch.
    /// </summary>
    public interface ITorchParticle : IParticle
    {
    }
}
