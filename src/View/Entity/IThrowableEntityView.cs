/*
 * Adds particle playback and an integer delay before removal to the projectile view contract.
 */
namespace Planet.View.Entity
{
    public interface IThrowableEntityView : IProjectileEntityView
    {
        void PlayParticle();

        int GetDelayTimeToRemove();
    }
}
