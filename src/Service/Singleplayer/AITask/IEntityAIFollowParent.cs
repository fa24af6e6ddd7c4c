/*
 * An AI task initialized with an IAgeableEntity, returning its own interface type.
 */
using Planet.Model.Singleplayer.Entity;

namespace Planet.Service.Singleplayer.AITask
{
    public interface IEntityAIFollowParent: IEntityAIBase
    {
        IEntityAIFollowParent Initialize(IAgeableEntity animalEntity);
    }
}
