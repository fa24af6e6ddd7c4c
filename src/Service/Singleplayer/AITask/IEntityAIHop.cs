/*
 * An AI task whose Initialize takes an ISlime.
 */
using Planet.Model.Singleplayer.Entity.Mobs;
using Uniject.Interface;

namespace Planet.Service.Singleplayer.AITask
{
    public interface IEntityAIHop : IEntityAIBase
    {
        IEntityAIBase Initialize(ISlime slime);
    }
}
