namespace Planet.Tools.Map
{
    /// <summary>
    /// A rectangle of cells on the map's plane, one per chunk position, held in GridArray by
    /// [x - MinX][z - MinZ]. MinX and MinZ are inside, MaxX and MaxZ just outside.
    /// </summary>
    public class Grid<T> where T : class
    {
        /// <summary>
        /// An empty grid over the positions of bounds.
        /// </summary>
        public Grid(Bounds2i bounds)
        {
            Bounds = bounds;
            GridArray = new T[bounds.Max.X - bounds.Min.X + 1][];
            for (var x = 0; x < GridArray.Length; x++)
            {
                GridArray[x] = new T[bounds.Max.Z - bounds.Min.Z + 1];
            }
        }

        public Bounds2i Bounds { get; private set; }

        public T[][] GridArray { get; private set; }

        public int MinX
        {
            get { return Bounds.Min.X; }
        }

        public int MinZ
        {
            get { return Bounds.Min.Z; }
        }

        public int MaxX
        {
            get { return Bounds.Max.X + 1; }
        }

        public int MaxZ
        {
            get { return Bounds.Max.Z + 1; }
        }

        /// <summary>
        /// The cell at that position, null when it is empty or outside the grid.
        /// </summary>
        public T Get(int x, int z)
        {
            if (x < MinX || x >= MaxX || z < MinZ || z >= MaxZ) return null;
            return GridArray[x - MinX][z - MinZ];
        }

        public T Get(Vector2i position)
        {
            return Get(position.X, position.Z);
        }

        /// <summary>
        /// Empties every cell; the bounds stay.
        /// </summary>
        public void Clear()
        {
            for (var x = 0; x < GridArray.Length; x++)
            {
                for (var z = 0; z < GridArray[x].Length; z++)
                {
                    GridArray[x][z] = null;
                }
            }
        }

        public override string ToString()
        {
            return string.Format("[{0}, {1}] - [{2}, {3})", MinX, MinZ, MaxX, MaxZ);
        }
    }
}
