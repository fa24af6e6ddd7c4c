/*
 * Entity component that can only be enabled or disabled.
 */
using Planet.Service.Singleplayer.Components;

namespace Planet.Model.Singleplayer.Entity
{
    public interface ISingleplayerWaterDamage : IEntityComponent
    {
        void Disable();
        void Enable();
    }
}
