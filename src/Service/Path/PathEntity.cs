/*
 * Holds a fixed array of path points together with a cursor, CurrentPathIndex, that callers
 * advance as an entity walks the path. IsFinished and FinalPathPoint read PathLength, which starts
 * as the array length but can be set separately. Paths can be compared point by point, or by their
 * final X and Z only.
 */
using Planet.Model.Entity;
using UnityEngine;

namespace Planet.Service.Path
{
    public class PathEntity : IPathEntity
    {
        public IPathPoint[] Points { get; private set; }

        public int CurrentPathIndex { get; set; }

        public int PathLength { get; set; }
        
        public PathEntity(IPathPoint[] arrayOfPathPoint)
		{
			Points = arrayOfPathPoint;
			PathLength = arrayOfPathPoint.Length;
		}

        public void IncrementPathIndex()
        {
            // Not bounds-checked: the index can move past PathLength, which IsFinished reports.
            CurrentPathIndex++;
        }

        public bool IsFinished
        {
            // True once the cursor reaches PathLength, e.g. on a 3-point path after three
            // increments.
            get { return CurrentPathIndex >= PathLength; }
        }

        public IPathPoint FinalPathPoint
        {
            // Returns null for an empty path; otherwise the point at PathLength - 1.
            get { return PathLength > 0 ? Points[PathLength - 1] : null; }
        }

        public IPathPoint GetPathPointFromIndex(int index)
		{
			// Throws if index is outside the Points array.
			return Points[index];
		}

		public Vector3 GetVectorFromIndex(IEntity entity, int index)
		{
			// Centres the entity on the cells it covers in X and Z, e.g. Width 0.6 covers one cell
			// and adds (int)(0.6 + 1) * 0.5 = 0.5. Y is unchanged.
			float num = Points[index].X + (int)(entity.Width + 1f) * 0.5f;
			float num2 = Points[index].Y;
			float num3 = Points[index].Z + (int)(entity.Width + 1f) * 0.5f;
			return new Vector3(num, num2, num3);
		}

	    public Vector3 GetPosition(IEntity entity)
	    {
	        // The world position for the point under the cursor, offset the same way as
	        // GetVectorFromIndex.
	        return GetVectorFromIndex(entity, CurrentPathIndex);
	    }

        public bool IsSamePath(IPathEntity pathEntity)
        {
            // Two paths match only if they have the same length and identical X, Y and Z at every
            // index.
            if (pathEntity == null) return false;
            
            if (pathEntity.Points.Length != Points.Length) return false;
            
			for (var i = 0; i < Points.Length; i++)
			{
				if (Points[i].X != pathEntity.Points[i].X || Points[i].Y != pathEntity.Points[i].Y || Points[i].Z != pathEntity.Points[i].Z) return false;
			}

            return true;
        }

        public bool IsDestinationSame(Vector3 vec3)
        {
            var final = FinalPathPoint;
            // Ignores Y and truncates the vector's components, e.g. (10.7, 3, -0.4) is compared as
            // X 10, Z 0.
            return final != null && (final.X == (int) vec3.x && final.Z == (int) vec3.z);
        }
    }
}
