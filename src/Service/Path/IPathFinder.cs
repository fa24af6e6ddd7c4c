/*
 * Declares path building and collision queries for single-player entities: two overloads return an
 * IPathEntity toward another entity or a block coordinate, and two return a collide block type as
 * an int.
 */
using Planet.Model.Singleplayer.Entity;

namespace Planet.Service.Path
{
    public interface IPathFinder
    {
        IPathEntity CreateEntityPathTo(ISingleplayerEntity fromEntity, ISingleplayerEntity toEntity, float minDistance);

        IPathEntity CreateEntityPathTo(ISingleplayerEntity entity, int x, int y, int z, float maxDistance);

        int GetCollideBlockType(ISingleplayerEntity entity, int x, int y, int z, PathPoint pathPoint);

        /// <summary>
        /// Adds three flags to the five-argument overload: pathingInWater, movementBlockAllowed and
        /// woddenDoorAllowed.
        /// </summary>
        int GetCollideBlockType(ISingleplayerEntity entity, int x, int y, int z, PathPoint pathPoint, bool pathingInWater, bool movementBlockAllowed, bool woddenDoorAllowed);
    }
}
