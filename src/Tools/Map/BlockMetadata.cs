namespace Planet.Tools.Map
{
    /// <summary>
    /// The data byte a block is placed with. DataLo is the block's own; DataHi is for the second
    /// cell of a two-cell block (door top, bed head).
    /// </summary>
    public struct BlockMetadata
    {
        public byte DataLo;
        public byte DataHi;

        public BlockMetadata(byte dataLo)
        {
            DataLo = dataLo;
            DataHi = 0;
        }
    }
}
