/*
 * Declares sight checks for a mob: Initialize binds the mob, CanSee tests a living target with an
 * optional forceFullCheck, and ClearSensingCache takes no arguments.
 */
using Planet.Model.Singleplayer.Entity;
using Uniject.Interface;

namespace Planet.Service.Singleplayer.AITask
{
    public interface IEntitySenses
    {
        IEntitySenses Initialize(IMob entity);

        void ClearSensingCache();

        bool CanSee(ILivingEntity targetEntity, bool forceFullCheck = false);
    }
}
