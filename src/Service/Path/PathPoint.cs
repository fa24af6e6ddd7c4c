using UnityEngine;

namespace Planet.Service.Path
{
    /// <summary>
    /// One cell of a path search. Index is the point's place in the open set while it is queued
    /// there, and -1 otherwise.
    /// </summary>
    public class PathPoint : IPathPoint
    {
        public PathPoint(int x, int y, int z)
        {
            X = x;
            Y = y;
            Z = z;
            Hash = MakeHash(x, y, z);
            Index = -1;
        }

        public int X { get; private set; }

        public int Y { get; private set; }

        public int Z { get; private set; }

        public int Hash { get; private set; }

        public int Index { get; set; }

        public float TotalPathDistance { get; set; }

        public float DistanceToNext { get; set; }

        public float DistanceToTarget { get; set; }

        public PathPoint Previous { get; set; }

        public bool IsFirst { get; set; }

        public Vector3 PointVec
        {
            get { return new Vector3(X, Y, Z); }
        }

        public bool IsAsigned
        {
            get { return Index >= 0; }
        }

        /// <summary>
        /// Packs y into 8 bits and x and z into 12 bits each. Cells 4096 apart share a hash, which
        /// a search never spans.
        /// </summary>
        public static int MakeHash(int x, int y, int z)
        {
            return (y & 0xFF) | ((x & 0xFFF) << 8) | ((z & 0xFFF) << 20);
        }

        public float DistanceTo(PathPoint pathPoint)
        {
            return Mathf.Sqrt(SqrDistanceTo(pathPoint));
        }

        public float SqrDistanceTo(PathPoint pathPoint)
        {
            float x = pathPoint.X - X;
            float y = pathPoint.Y - Y;
            float z = pathPoint.Z - Z;
            return x * x + y * y + z * z;
        }

        public override int GetHashCode()
        {
            return Hash;
        }

        public override bool Equals(object obj)
        {
            var pathPoint = obj as PathPoint;
            return pathPoint != null && pathPoint.X == X && pathPoint.Y == Y && pathPoint.Z == Z;
        }

        public override string ToString()
        {
            return X + ", " + Y + ", " + Z;
        }
    }
}
