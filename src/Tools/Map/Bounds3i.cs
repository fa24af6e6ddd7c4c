using System.Collections.Generic;

namespace Planet.Tools.Map
{
    /// <summary>
    /// A box of whole positions (blocks or chunklets), Min and Max both inside it.
    /// </summary>
    public struct Bounds3i
    {
        private readonly Vector3i Min;
        private readonly Vector3i Max;

        public Bounds3i(Vector3i min, Vector3i max)
        {
            Min = min;
            Max = max;
        }

        /// <summary>
        /// The cube of positions at most radius away from center on each axis, so radius 1 is
        /// the centre and its 26 neighbours.
        /// </summary>
        public Bounds3i(Vector3i center, int radius)
            : this(new Vector3i(center.X - radius, center.Y - radius, center.Z - radius),
                new Vector3i(center.X + radius, center.Y + radius, center.Z + radius))
        {
        }

        public bool Contains(Vector3i position)
        {
            return position.X >= Min.X && position.X <= Max.X &&
                   position.Y >= Min.Y && position.Y <= Max.Y &&
                   position.Z >= Min.Z && position.Z <= Max.Z;
        }

        /// <summary>
        /// Adds every position inside to the list; the list is created when null.
        /// </summary>
        public void GetVectorsIntoList(ref List<Vector3i> list)
        {
            if (list == null) list = new List<Vector3i>();
            for (var x = Min.X; x <= Max.X; x++)
            {
                for (var y = Min.Y; y <= Max.Y; y++)
                {
                    for (var z = Min.Z; z <= Max.Z; z++)
                    {
                        list.Add(new Vector3i(x, y, z));
                    }
                }
            }
        }
    }
}
