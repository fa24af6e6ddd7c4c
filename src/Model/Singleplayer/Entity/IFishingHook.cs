/*
 * Projectile entity with a water flag, a settable bite flag and a parameterless WaterTouched
 * event.
 */
using System;

namespace Planet.Model.Singleplayer.Entity
{
    public interface IFishingHook : ISingleplayerProjectileEntity
    {
        bool IsInWater { get; }
        bool IsBite { get; set; }

        event Action WaterTouched;
    }
}
