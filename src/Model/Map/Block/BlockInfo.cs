namespace Planet.Model.Map.Block
{
    /// <summary>
    /// One block change: its type and data byte, its chunk (chunkX, chunkZ) and its place inside
    /// that chunk (x, y, z).
    /// </summary>
    public class BlockInfo
    {
        public byte blockType;
        public byte BlockData;
        public int chunkX;
        public int chunkZ;
        public short x;
        public short y;
        public short z;
    }
}
