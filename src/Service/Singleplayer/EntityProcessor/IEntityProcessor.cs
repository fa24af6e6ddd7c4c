/*
 * Declares a releasable processor that applies to one entity and returns a bool.
 */
using Uniject.Interface;
using Planet.Model.Singleplayer.Entity;

namespace Planet.Service.Singleplayer.EntityProcessor
{
    public interface IEntityProcessor : IReleasable
    {
        bool Apply(ISingleplayerEntity entity);
    }
}
