/*
 * Extends the hurt-by-target task with an Initialize overload that takes an IZombiePigman.
 */
using Planet.Model.Singleplayer.Entity.Mobs;
using Uniject.Interface;

namespace Planet.Service.Singleplayer.AITask
{
    public interface IEntityAIHurtByAggressor: IEntityAIHurtByTarget
    {
        IEntityAIBase Initialize(IZombiePigman zombiePigman);
    }
}
