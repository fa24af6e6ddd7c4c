/*
 * An AI task initialized with an ITameableEntity and minimum and maximum distances.
 */
using Planet.Model.Singleplayer.Entity;
using Uniject.Interface;

namespace Planet.Service.Singleplayer.AITask
{
    public interface IEntityAIFollowOwner: IEntityAIBase
    {
        IEntityAIBase Initialize(ITameableEntity entity, float minDist, float maxDist);
    }
}
