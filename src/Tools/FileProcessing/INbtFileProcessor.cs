using System.Collections.Generic;
using System.IO;
using LibNbt;
using Planet.Tools.Map;

namespace Planet.Tools.FileProcessing
{
    /// <summary>
    /// Loads and saves NBT trees: whole compressed files (level, saved chunk list) and the chunks
    /// of region files, keyed by chunk coordinates.
    /// </summary>
    public interface INbtFileProcessor
    {
        /// <summary>
        /// The trees loaded or created, keyed by chunk coordinates.
        /// </summary>
        Dictionary<Vector2i, NbtFile> NbtFiles { get; }

        /// <summary>
        /// Replaces NbtFiles with the trees read from the stream: gzip-compressed trees one after
        /// another when compressed, else the chunks at the positions of a region file (all of them
        /// when none is given).
        /// </summary>
        void LoadFile(Stream stream, bool compressed, params Vector2i[] pos);

        /// <summary>
        /// The tree at coords, created blank when there is none.
        /// </summary>
        NbtFile CreateFile(Vector2i coords = default(Vector2i));

        void SaveCompressedFile(string fileName);

        /// <summary>
        /// Writes every tree into the region file of the folder that holds its chunk and returns
        /// the coordinates written.
        /// </summary>
        List<Vector2i> SaveFile(string dirName);
    }
}
