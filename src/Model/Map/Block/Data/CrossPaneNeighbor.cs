namespace Planet.Model.Map.Block.Data
{
    /// <summary>
    /// Which of the four horizontal neighbours a pane or bar connects to, each 1 when it does and
    /// 0 when it does not: North is +Z (forward), South -Z, West -X, East +X.
    /// </summary>
    public struct CrossPaneNeighbor
    {
        public readonly byte North;
        public readonly byte South;
        public readonly byte West;
        public readonly byte East;

        public CrossPaneNeighbor(byte north, byte south, byte west, byte east)
        {
            North = north;
            South = south;
            West = west;
            East = east;
        }

        public bool IsNorth
        {
            get { return North != 0; }
        }

        public bool IsSouth
        {
            get { return South != 0; }
        }

        public bool IsWest
        {
            get { return West != 0; }
        }

        public bool IsEast
        {
            get { return East != 0; }
        }

        /// <summary>
        /// How many sides connect, 0 to 4.
        /// </summary>
        public int NeighborsCount
        {
            get { return North + South + West + East; }
        }
    }
}
