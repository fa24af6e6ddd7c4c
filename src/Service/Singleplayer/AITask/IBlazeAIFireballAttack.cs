/*
 * An AI task whose Initialize binds it to an IBlaze and returns IEntityAIBase.
 */
using Planet.Model.Singleplayer.Entity.Mobs;
using Uniject.Interface;

namespace Planet.Service.Singleplayer.AITask
{
    public interface IBlazeAIFireballAttack : IEntityAIBase
    {
        IEntityAIBase Initialize(IBlaze blaze);
    }
}
