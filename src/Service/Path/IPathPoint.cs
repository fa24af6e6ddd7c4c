/*
 * Declares a path node: fixed integer coordinates and a hash, settable index and distance fields,
 * and a settable Previous link to another PathPoint.
 */
using UnityEngine;

namespace Planet.Service.Path
{
    public interface IPathPoint
    {
        int X { get; }

        int Y { get; }

        int Z { get; }

        int Hash { get; }

        int Index { get; set; }

        float TotalPathDistance { get; set; }

        float DistanceToNext { get; set; }

        float DistanceToTarget { get; set; }

        PathPoint Previous { get; set; }

        bool IsFirst { get; set; }

        Vector3 PointVec { get; }

        bool IsAsigned { get; }

        float DistanceTo(PathPoint pathPoint);

        float SqrDistanceTo(PathPoint pathPoint);

        /// <summary>
        /// GetHashCode, Equals and ToString are redeclared on the interface, although every object
        /// already has them.
        /// </summary>
        int GetHashCode();

        bool Equals(object obj);

        string ToString();
    }
}
