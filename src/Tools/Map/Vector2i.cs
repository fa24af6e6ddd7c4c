using System;
using UnityEngine;

namespace Planet.Tools.Map
{
    /// <summary>
    /// A position or step on the map's horizontal plane in whole units (chunks or blocks): X and
    /// Z, as the map has no second horizontal axis called Y. Equality and hashing use both
    /// coordinates, so it keys the chunk dictionaries.
    /// </summary>
    public struct Vector2i : IEquatable<Vector2i>
    {
        public static readonly Vector2i Zero = new Vector2i(0, 0);
        public static readonly Vector2i One = new Vector2i(1, 1);
        public static readonly Vector2i Left = new Vector2i(-1, 0);
        private static readonly Vector2i Right = new Vector2i(1, 0);
        public static readonly Vector2i Forward = new Vector2i(0, 1);
        public static readonly Vector2i Back = new Vector2i(0, -1);
        public static readonly Vector2i LeftForward = new Vector2i(-1, 1);
        public static readonly Vector2i RightForward = new Vector2i(1, 1);
        public static readonly Vector2i LeftBack = new Vector2i(-1, -1);
        public static readonly Vector2i RightBack = new Vector2i(1, -1);

        /// <summary>
        /// The four side neighbours.
        /// </summary>
        public static readonly Vector2i[] Directions = { Left, Right, Back, Forward };

        /// <summary>
        /// The four corner neighbours.
        /// </summary>
        public static readonly Vector2i[] DiagonalDirections = { LeftForward, RightForward, LeftBack, RightBack };

        /// <summary>
        /// All eight neighbours, sides first.
        /// </summary>
        public static readonly Vector2i[] AllDirections =
        {
            Left, Right, Back, Forward, LeftForward, RightForward, LeftBack, RightBack
        };

        public int X;
        public int Z;

        public Vector2i(int x, int z)
        {
            X = x;
            Z = z;
        }

        public int SqrMagnitude
        {
            get { return X * X + Z * Z; }
        }

        /// <summary>
        /// A world point as seen from the corner of this chunk (16 blocks a side): X and Z less
        /// the chunk's first block, Y unchanged.
        /// </summary>
        public Vector3 ToLocalPosition(Vector3 worldPosition)
        {
            return new Vector3(worldPosition.x - (X << 4), worldPosition.y, worldPosition.z - (Z << 4));
        }

        /// <summary>
        /// Sum of the distances along the two axes.
        /// </summary>
        public static int ManhattanDistance(Vector2i a, Vector2i b)
        {
            return Math.Abs(a.X - b.X) + Math.Abs(a.Z - b.Z);
        }

        public static int DistanceSquared(Vector2i a, Vector2i b)
        {
            var dx = a.X - b.X;
            var dz = a.Z - b.Z;
            return dx * dx + dz * dz;
        }

        public static Vector2i operator +(Vector2i a, Vector2i b)
        {
            return new Vector2i(a.X + b.X, a.Z + b.Z);
        }

        public static Vector2i operator -(Vector2i a, Vector2i b)
        {
            return new Vector2i(a.X - b.X, a.Z - b.Z);
        }

        public static Vector2i operator *(Vector2i a, int scale)
        {
            return new Vector2i(a.X * scale, a.Z * scale);
        }

        /// <summary>
        /// Integer division on each axis, rounded towards zero.
        /// </summary>
        public static Vector2i operator /(Vector2i a, int divisor)
        {
            return new Vector2i(a.X / divisor, a.Z / divisor);
        }

        public static bool operator ==(Vector2i a, Vector2i b)
        {
            return a.X == b.X && a.Z == b.Z;
        }

        public static bool operator !=(Vector2i a, Vector2i b)
        {
            return !(a == b);
        }

        /// <summary>
        /// The column under a block: its X and Z, Y dropped.
        /// </summary>
        public static implicit operator Vector2i(Vector3i v)
        {
            return new Vector2i(v.X, v.Z);
        }

        /// <summary>
        /// The engine's plane vector (x, y) from (X, Z).
        /// </summary>
        public static explicit operator Vector2(Vector2i v)
        {
            return new Vector2(v.X, v.Z);
        }

        public bool Equals(Vector2i other)
        {
            return this == other;
        }

        public override bool Equals(object obj)
        {
            return obj is Vector2i && this == (Vector2i) obj;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                return X * 397 ^ Z;
            }
        }

        public override string ToString()
        {
            return string.Format("({0}, {1})", X, Z);
        }

        /// <summary>
        /// The format takes X as {0} and Z as {1}, e.g. "{0}-{1}" gives "3--7" for (3, -7).
        /// </summary>
        public string ToString(string format)
        {
            return string.Format(format, X, Z);
        }
    }
}
