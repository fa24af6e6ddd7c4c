/*
 * Describes a path as an array of IPathPoint values with a settable current index and length.
 * IncrementPathIndex, IsFinished and FinalPathPoint deal with moving along the path and reaching
 * its end. GetVectorFromIndex and GetPosition need an IEntity to produce a Vector3. IsSamePath and
 * IsDestinationSame compare this path against another path or a position.
 */
using Planet.Model.Entity;
using UnityEngine;

namespace Planet.Service.Path
{
    public interface IPathEntity
    {
        IPathPoint[] Points { get; }
        int CurrentPathIndex { get; set; }
        int PathLength { get; set; }

        bool IsFinished { get; }
        IPathPoint FinalPathPoint { get; }

        void IncrementPathIndex();
        IPathPoint GetPathPointFromIndex(int index);
        Vector3 GetVectorFromIndex(IEntity entity, int index);
        Vector3 GetPosition(IEntity entity);
        bool IsSamePath(IPathEntity pathEntity);
        bool IsDestinationSame(Vector3 vec3);
    }
}
