namespace Planet.View.Particle
{
    /// <summary>
    /// The cloud of an explosion.
    /// </summary>
    public interface IExplosionParticle : IParticle
    {
    }
}
