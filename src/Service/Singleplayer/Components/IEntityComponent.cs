/*
 * A releasable component bound to an owning ILivingEntity through Initialize.
 */
using Planet.Model.Singleplayer.Entity;
using Uniject.Interface;

namespace Planet.Service.Singleplayer.Components
{
    public interface IEntityComponent: IComponent, IReleasable
    {
        void Initialize(ILivingEntity owner );
    }
}
