/*
 * Extends the nearest-attackable-target task with an Initialize overload for an IEnderman that
 * takes a distance, a chance and a sight-check flag.
 */
using Planet.Model.Singleplayer.Entity.Mobs;
using Uniject.Interface;

namespace Planet.Service.Singleplayer.AITask
{
    public interface IEntityAIFindPlayer : IEntityAINearestAttackableTarget
    {
        IEntityAIBase Initialize(IEnderman enderman, float distance, int chance, bool shouldCheckSight);
    }
}
