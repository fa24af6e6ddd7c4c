/*
 * A projectile map entity view with an owner id.
 */
using System;
using protocol;
using Uniject;
using Uniject.Interface;

namespace Planet.View.Entity
{
    public interface IFishingHookEntityView : IProjectileEntityView, IMapEntityView
    {
        long OwnerId { get; }

        /// <summary>
        /// A settable Func that returns ToolViewData.
        /// </summary>
        Func<ToolViewData> FishingRodViewDataRequest { get; set; }
    }
}
