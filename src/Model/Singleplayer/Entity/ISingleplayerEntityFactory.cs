/*
 * Factory that builds a singleplayer entity from either a protocol entity type or the EntityType
 * enum.
 */
using protocol;
using Uniject;
using Uniject.Interface;

namespace Planet.Model.Singleplayer.Entity
{
    public interface ISingleplayerEntityFactory : IFactory, IReleasable
    {
        ISingleplayerEntity CreateEntity(pMapEntityType type);
        ISingleplayerEntity CreateEntity(Enums.EntityType entityType);
    }
}
