/*
 * Internal path queue of PathPoint values, with a settable Count beside IsPathEmpty.
 */
using Planet.Model.Entity;
using UnityEngine;

namespace Planet.Service.Path
{
    interface IPath
    {
        int Count { get; set; }
        bool IsPathEmpty { get; }

        PathPoint AddPoint(PathPoint pathPoint);
        void ClearPath();
        PathPoint Dequeue();
        void ChangeDistance(PathPoint pathPoint, float distance);
    }
}
