using System.Collections.Generic;
using Planet.Tools.Map;

namespace Planet.Tools
{
    /// <summary>
    /// A rectangle of whole positions on the map's plane (chunks), Min and Max both inside it.
    /// </summary>
    public struct Bounds2i
    {
        public Vector2i Min;
        public Vector2i Max;

        public Bounds2i(Vector2i min, Vector2i max)
        {
            Min = min;
            Max = max;
        }

        /// <summary>
        /// The square of positions at most radius away from center on each axis, so radius 0 is
        /// center alone and radius 1 is 3x3.
        /// </summary>
        public Bounds2i(Vector2i center, int radius)
            : this(new Vector2i(center.X - radius, center.Z - radius), new Vector2i(center.X + radius, center.Z + radius))
        {
        }

        public bool Contains(Vector2i position)
        {
            return position.X >= Min.X && position.X <= Max.X && position.Z >= Min.Z && position.Z <= Max.Z;
        }

        /// <summary>
        /// Adds every position inside, row by row, to the list; the list is created when null.
        /// </summary>
        public void GetVectorsIntoList(ref List<Vector2i> list)
        {
            if (list == null) list = new List<Vector2i>();
            for (var x = Min.X; x <= Max.X; x++)
            {
                for (var z = Min.Z; z <= Max.Z; z++)
                {
                    list.Add(new Vector2i(x, z));
                }
            }
        }
    }
}
