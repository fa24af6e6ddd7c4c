/*
 * Collects one chunk's bytes in memory, keeping its position and owning processor, and on Close
 * hands them to that processor's Write before closing.
 */
using System.IO;
using Planet.Tools.Map;

namespace LibNbt
{
    public class ChunkBuffer : MemoryStream
	{
        private readonly int _x;

	    private readonly int _z;

        private readonly NbtFileProcessor _parent;

        public ChunkBuffer(Vector2i pos, NbtFileProcessor parent) : base(8096)
	    {
	        _x = pos.X;
	        _z = pos.Z;
	        _parent = parent;
	    }

        public override void Close()
        {
            // GetBuffer returns the whole backing array, so Length bounds the bytes written.
            _parent.Write(_x, _z, GetBuffer(), (int) Length);
            base.Close();
        }
	}
}
