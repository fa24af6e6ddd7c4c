using System;
using Planet.Enums;
using UnityEngine;

namespace Planet.Tools.Map
{
    /// <summary>
    /// A block position or step on the map in whole blocks. Equality and hashing use the three
    /// coordinates, so it can key dictionaries and sets of blocks and chunklets.
    /// </summary>
    public struct Vector3i : IEquatable<Vector3i>
    {
        public static readonly Vector3i Zero = new Vector3i(0, 0, 0);
        public static readonly Vector3i Up = new Vector3i(0, 1, 0);
        public static readonly Vector3i Down = new Vector3i(0, -1, 0);
        public static readonly Vector3i Left = new Vector3i(-1, 0, 0);
        public static readonly Vector3i Right = new Vector3i(1, 0, 0);
        public static readonly Vector3i Forward = new Vector3i(0, 0, 1);
        public static readonly Vector3i Back = new Vector3i(0, 0, -1);

        /// <summary>
        /// The six face neighbours. The four horizontal ones come first and Up, Down last, so
        /// callers that skip the last two entries keep to the horizontal plane.
        /// </summary>
        public static readonly Vector3i[] Directions = { Left, Right, Back, Forward, Up, Down };

        public static readonly Vector3i[] HorizontalDirections = { Left, Right, Back, Forward };

        /// <summary>
        /// The 20 neighbours that share only an edge or a corner with the block (the 26 around it
        /// less the six faces).
        /// </summary>
        public static readonly Vector3i[] DiagonalDirections = CreateDiagonalDirections();

        /// <summary>
        /// The eight neighbours around the block in its horizontal plane, sides first.
        /// </summary>
        public static readonly Vector3i[] DirectionsAround =
        {
            Left, Right, Back, Forward,
            new Vector3i(-1, 0, -1), new Vector3i(-1, 0, 1), new Vector3i(1, 0, -1), new Vector3i(1, 0, 1)
        };

        public int X;
        public int Y;
        public int Z;

        public Vector3i(int x, int y, int z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        /// <summary>
        /// X, Y and Z by index 0, 1 and 2.
        /// </summary>
        public int this[int index]
        {
            get
            {
                switch (index)
                {
                    case 0:
                        return X;
                    case 1:
                        return Y;
                    case 2:
                        return Z;
                    default:
                        throw new IndexOutOfRangeException("Vector3i index " + index);
                }
            }
        }

        public int DistanceSquared(Vector3i other)
        {
            return DistanceSquared(this, other);
        }

        /// <summary>
        /// The chunk column that holds this block: X and Z divided by the 16-block chunk width,
        /// rounded down, so -1 lies in chunk -1.
        /// </summary>
        public Vector2i ToChunkPosition()
        {
            return new Vector2i(X >> 4, Z >> 4);
        }

        /// <summary>
        /// The 16x16x16 chunklet that holds this block, rounded down on each axis.
        /// </summary>
        public Vector3i ToChunkletPosition()
        {
            return new Vector3i(X >> 4, Y >> 4, Z >> 4);
        }

        /// <summary>
        /// The block that holds a point of the engine's space: each axis rounded down, so
        /// (-0.5, 1.2, 3.9) is block (-1, 1, 3).
        /// </summary>
        public static Vector3i Unity2MapPosition(Vector3 position)
        {
            return new Vector3i(Mathf.FloorToInt(position.x), Mathf.FloorToInt(position.y), Mathf.FloorToInt(position.z));
        }

        /// <summary>
        /// The engine-space point of the block's lowest corner.
        /// </summary>
        public static Vector3 Map2UnityPosition(Vector3i position)
        {
            return new Vector3(position.X, position.Y, position.Z);
        }

        /// <summary>
        /// Each axis rounded to the nearest whole number.
        /// </summary>
        public static Vector3i Round(Vector3 vector)
        {
            return new Vector3i(Mathf.RoundToInt(vector.x), Mathf.RoundToInt(vector.y), Mathf.RoundToInt(vector.z));
        }

        public static float Distance(Vector3i a, Vector3i b)
        {
            return Mathf.Sqrt(DistanceSquared(a, b));
        }

        public static int DistanceSquared(Vector3i a, Vector3i b)
        {
            var dx = a.X - b.X;
            var dy = a.Y - b.Y;
            var dz = a.Z - b.Z;
            return dx * dx + dy * dy + dz * dz;
        }

        /// <summary>
        /// Sum of the distances along the three axes.
        /// </summary>
        public static int ManhattanDistance(Vector3i a, Vector3i b)
        {
            return Math.Abs(a.X - b.X) + Math.Abs(a.Y - b.Y) + Math.Abs(a.Z - b.Z);
        }

        /// <summary>
        /// The largest of the distances along the three axes, so every block of a 3x3x3 cube is
        /// at distance 1 of its centre.
        /// </summary>
        public static int MaxiDistance(Vector3i a, Vector3i b)
        {
            return Math.Max(Math.Abs(a.X - b.X), Math.Max(Math.Abs(a.Y - b.Y), Math.Abs(a.Z - b.Z)));
        }

        public static Vector3i operator +(Vector3i a, Vector3i b)
        {
            return new Vector3i(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        }

        public static Vector3i operator -(Vector3i a, Vector3i b)
        {
            return new Vector3i(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        }

        public static Vector3i operator -(Vector3i a)
        {
            return new Vector3i(-a.X, -a.Y, -a.Z);
        }

        /// <summary>
        /// Each axis multiplied by the same axis of the other.
        /// </summary>
        public static Vector3i operator *(Vector3i a, Vector3i b)
        {
            return new Vector3i(a.X * b.X, a.Y * b.Y, a.Z * b.Z);
        }

        /// <summary>
        /// One step from the block towards a side; None adds nothing.
        /// </summary>
        public static Vector3i operator +(Vector3i a, CardinalDirections direction)
        {
            return a + (Vector3i) direction;
        }

        public static bool operator ==(Vector3i a, Vector3i b)
        {
            return a.X == b.X && a.Y == b.Y && a.Z == b.Z;
        }

        public static bool operator !=(Vector3i a, Vector3i b)
        {
            return !(a == b);
        }

        public static implicit operator Vector3(Vector3i v)
        {
            return new Vector3(v.X, v.Y, v.Z);
        }

        /// <summary>
        /// The block that holds the point, as Unity2MapPosition.
        /// </summary>
        public static explicit operator Vector3i(Vector3 v)
        {
            return Unity2MapPosition(v);
        }

        /// <summary>
        /// The chunk-plane vector put on the horizontal plane: (X, 0, Z).
        /// </summary>
        public static explicit operator Vector3i(Vector2i v)
        {
            return new Vector3i(v.X, 0, v.Z);
        }

        /// <summary>
        /// The unit step out of a block through that side: East +X, West -X, Top +Y, Bottom -Y,
        /// North +Z, South -Z, None zero.
        /// </summary>
        public static explicit operator Vector3i(CardinalDirections direction)
        {
            switch (direction)
            {
                case CardinalDirections.East:
                    return Right;
                case CardinalDirections.West:
                    return Left;
                case CardinalDirections.Top:
                    return Up;
                case CardinalDirections.Bottom:
                    return Down;
                case CardinalDirections.North:
                    return Forward;
                case CardinalDirections.South:
                    return Back;
                default:
                    return Zero;
            }
        }

        public bool Equals(Vector3i other)
        {
            return this == other;
        }

        public override bool Equals(object obj)
        {
            return obj is Vector3i && this == (Vector3i) obj;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                var hash = X;
                hash = hash * 397 ^ Y;
                hash = hash * 397 ^ Z;
                return hash;
            }
        }

        public override string ToString()
        {
            return string.Format("({0}, {1}, {2})", X, Y, Z);
        }

        private static Vector3i[] CreateDiagonalDirections()
        {
            var result = new Vector3i[20];
            var index = 0;
            for (var x = -1; x <= 1; x++)
            {
                for (var y = -1; y <= 1; y++)
                {
                    for (var z = -1; z <= 1; z++)
                    {
                        // Zero or one non-zero axis is the block itself or a face neighbour.
                        var axes = (x != 0 ? 1 : 0) + (y != 0 ? 1 : 0) + (z != 0 ? 1 : 0);
                        if (axes < 2) continue;
                        result[index++] = new Vector3i(x, y, z);
                    }
                }
            }
            return result;
        }
    }
}
