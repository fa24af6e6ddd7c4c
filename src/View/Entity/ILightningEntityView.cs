/*
 * Map entity view that reports an int delay before removal.
 */
namespace Planet.View.Entity
{
    public interface ILightningEntityView : IMapEntityView
    {
        int GetDelayTimeToRemove();
    }
}
