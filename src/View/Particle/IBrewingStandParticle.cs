namespace Planet.View.Particle
{
    /// <summary>
    /// Steam over a brewing stand.
    /// </summary>
    public interface IBrewingStandParticle : IParticle
    {
    }
}
