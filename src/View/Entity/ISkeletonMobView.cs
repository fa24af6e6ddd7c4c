/*
 * Combines the armored and armed mob view contracts and adds only a call that stops the aiming
 * animation.
 */
namespace Planet.View.Entity
{
    public interface ISkeletonMobView : IArmoredMobEntityView, IArmedMobEntityView
    {
        void StopAimingAnimation();
    }
}
