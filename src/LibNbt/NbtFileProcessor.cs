/*
 * Reads and writes chunk trees in a region layout of 4096-byte sectors: 1024 big-endian location
 * ints (start sector shifted left eight bits, plus sector count), 1024 timestamps, then each chunk
 * as a length, a type byte and zlib data. LoadFile copies the input into memory, reads the tables
 * and parses the requested chunks into NbtFiles. SaveFile opens each chunk's region file, reloads
 * its tables with ReadOffsets, and streams the tree through a zlib writer into a ChunkBuffer whose
 * Close calls Write, which picks sectors and updates both tables on disk. A gzip mode instead
 * writes or reads whole compressed trees in sequence.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ICSharpCode.SharpZipLib.GZip;
using LibNbt.Tags;
using Planet.Tools;
using Planet.Tools.FileProcessing;
using Planet.Tools.Map;

namespace LibNbt
{
    public class NbtFileProcessor : INbtFileProcessor
    {
        #region Fields

        /// <summary>
        /// Every instance reaches this object through GetFileLocker, so saves from all processors
        /// queue on one lock whichever region file they touch.
        /// </summary>
        private static readonly Dictionary<string, object> FileNameLocker = new Dictionary<string, object>();

        private const int SectorBytes = 4096;
        private const int SectorInts = SectorBytes / 4;
        /// <summary>
        /// Cached location table indexed by x + z*32; each entry packs the start sector in the
        /// upper 24 bits and the sector count in the low byte, and 0 means no chunk.
        /// </summary>
        private readonly int[] _offsets;
        /// <summary>
        /// Cached timestamp table, one int per chunk, read after the location table and updated by
        /// SetTimestamp.
        /// </summary>
        private int[] _chunkTimestamps;
        /// <summary>
        /// Running total of bytes appended to files when ReadOffsets creates tables and when Write
        /// grows a file.
        /// </summary>
        private int _sizeDelta;
        /// <summary>
        /// One flag per whole sector of the open file, true when available; ReadOffsets marks
        /// sectors 0 and 1, which hold the two tables, as used.
        /// </summary>
        private List<bool> _sectorFree;

        private const int BufferSize = 4096;
        private static readonly byte[] EmptySector = new byte[SectorBytes];

        /// <summary>
        /// Compression-type byte stored between each chunk's length and its data; LoadFileInternal
        /// skips it when reading.
        /// </summary>
        private const byte VersionDeflate = 2;

        /// <summary>
        /// The four length bytes plus the compression-type byte, counted when sizing a chunk's
        /// sectors.
        /// </summary>
        private const int ChunkHeaderSize = 5;

        /// <summary>
        /// Directory prefix set by SaveFile and joined to region names by plain concatenation in
        /// GetSaveStream.
        /// </summary>
        private string _dirName;
        /// <summary>
        /// Region file being written; Write, WriteArray, SetOffset and SetTimestamp all seek in it,
        /// so it must be open before a ChunkBuffer is closed.
        /// </summary>
        private Stream _saveStream;

        #endregion

        #region Constructors

        public NbtFileProcessor()
        {
            NbtFiles = new Dictionary<Vector2i, NbtFile>();
            // Sized to a full table up front, so GetOffset answers 0 (absent) before any file has
            // been read.
            _offsets = new int[SectorInts];
        }

        #endregion

        #region Methods

        /// <summary>
        /// Reads NBT data from a stream. Will seek in the stream
        /// </summary>
        /// <param name="stream">The stream to read from</param>
        /// <param name="compressed">The stream is compressed</param>
        /// <param name="pos">The pos to read from</param>
        public virtual void LoadFile(Stream stream, bool compressed, params Vector2i[] pos)
        {
            // A null stream leaves NbtFiles as it was.
            if (stream == null) return;
            NbtFiles = new Dictionary<Vector2i, NbtFile>();
            // With no positions given, all 1024 local slots from 0..31 by 0..31 are requested.
            if (pos.Length == 0)
            {
                pos = new Vector2i[1024];
                var arrayIndex = 0;
                for (var xIndex = 0; xIndex < 32; xIndex++)
                {
                    for (var zIndex = 0; zIndex < 32; zIndex++)
                    {
                        pos[arrayIndex++] = new Vector2i(xIndex, zIndex);
                    }
                }
            }
            // Both branches copy the input into a MemoryStream, so any header bytes ReadOffsets
            // appends go to the copy and not the caller's stream; the gzip branch decompresses
            // while copying.
            if (compressed)
            {
                using (var zInputStream = new GZipInputStream(stream))
                {
                    using (var memoryStream = new MemoryStream((int) stream.Length))
                    {
                        var buffer = new byte[BufferSize];
                        int read;
                        while ((read = zInputStream.Read(buffer, 0, buffer.Length)) != 0)
                        {
                            memoryStream.Write(buffer, 0, read);
                        }
                        LoadFileInternal(memoryStream, true, pos);
                    }
                }
            }
            else
            {
                using (var memoryStream = new MemoryStream((int) stream.Length))
                {
                    var buffer = new byte[BufferSize];
                    int read;
                    while ((read = stream.Read(buffer, 0, buffer.Length)) != 0)
                    {
                        memoryStream.Write(buffer, 0, read);
                    }
                    LoadFileInternal(memoryStream, false, pos);
                }
            }
        }

        private void LoadFileInternal(Stream stream, bool compressed, params Vector2i[] positions)
        {
            // Rewind, because the copy loop leaves the memory stream positioned at its end.
            stream.Seek(0, SeekOrigin.Begin);
            if (!compressed)
            {
                ReadOffsets(stream);
            }
            for (var i = 0; i < positions.Length; i++)
            {
                var v = positions[i];
                // Masking with 31 turns any chunk coordinate into its slot in the region; for
                // example, (-1, 33) becomes (31, 1).
                var loc = new Vector2i(v.X & 31, v.Z & 31);
                Stream zStream;
                if (!compressed)
                {
                    var offset = GetOffset(loc.X, loc.Z);
                    // A table entry of 0 means nothing is stored for the slot, so the slot is
                    // skipped quietly.
                    if (offset == 0) continue;
                    var sectorNumber = offset >> 8;
                    stream.Seek(sectorNumber * SectorBytes, SeekOrigin.Begin);
                    var length = ReadInt(stream);
                    // Lengths that are not positive, or that run past the end of the data, are
                    // skipped rather than thrown.
                    if (length < 1 || length > stream.Length - stream.Position) continue;
                    // The stored length includes this compression-type byte, hence length - 1 data
                    // bytes follow.
                    stream.ReadByte();
                    var compressedData = new byte[length - 1];
                    stream.Read(compressedData, 0, compressedData.Length);
                    var memoryStream = new MemoryStream(compressedData, true);
                    zStream = new ZInputStream(memoryStream);
                }
                else
                {
                    // In gzip mode each position consumes the next tree from the decompressed
                    // stream in order.
                    zStream = stream;
                }
                var b = zStream.ReadByte();
                // 10 is the compound tag id that a root must start with; any other byte, including
                // -1 at end of stream, throws.
                if (b == 10)
                {
                    var rootTag = new NbtCompound();
                    rootTag.ReadTag(zStream);
                    var nbt = new NbtFile(rootTag);
                    // Trees are keyed by the xPos/zPos stored inside the chunk, not by the
                    // requested position; a chunk lacking them lands at (0, 0), and a later chunk
                    // with equal coordinates replaces the earlier one.
                    if (NbtFiles.ContainsKey(nbt.Coords))
                    {
                        NbtFiles[nbt.Coords] = nbt;
                    }
                    else
                    {
                        NbtFiles.Add(nbt.Coords, nbt);
                    }
                }
                else
                {
                    throw new Exception("File format does not start with a TAG_Compound: " + v);
                }
            }
        }

        /// <summary>
        /// Gets an offset from the in-memory cache
        /// </summary>
        /// <param name="x">in-region x coordinate</param>
        /// <param name="z">in-region z coordinate</param>
        /// <returns></returns>
        private int GetOffset(int x, int z)
        {
            // Example: slot (3, 2) is index 3 + 2*32 = 67; indexes outside the table give 0, the
            // same as an empty slot.
            var index = x + z*32;
            if (index >= _offsets.Length || index < 0) return 0;
            return _offsets[index];
        }

        /// <summary>
        /// Reads a nbt file's headers into memory
        /// </summary>
        /// <param name="fileSteam"></param>
        private void ReadOffsets(Stream fileSteam)
        {
            // Rebuilt on every call, so the tables reflect the stream just opened.
            _chunkTimestamps = new int[SectorInts];
            fileSteam.Seek(fileSteam.Length, SeekOrigin.Begin);
            // A stream shorter than one sector gets two zero tables appended: 2048 zero ints, or
            // 8192 bytes.
            if (fileSteam.Length < SectorBytes)
            {
                for (var i = 0; i < SectorInts; i++)
                {
                    WriteInt(0, fileSteam);
                }
                for (var i = 0; i < SectorInts; i++)
                {
                    WriteInt(0, fileSteam);
                }
                _sizeDelta += SectorBytes*2;
            }
            // When the length is not a whole number of sectors, zero ints are appended after it.
            if ((fileSteam.Length & (SectorBytes - 1)) != 0)
            {
                for (var i = 0; i < (fileSteam.Length & (SectorBytes - 1)); i++)
                {
                    WriteInt(0, fileSteam);
                }
            }
            // Integer division counts only whole sectors, so a trailing partial sector gets no
            // flag.
            var actualLength = (int) fileSteam.Length/SectorBytes;
            _sectorFree = new List<bool>(actualLength);
            for (var i = 0; i < actualLength; i++)
            {
                _sectorFree.Add(true);
            }
            _sectorFree[0] = false;
            _sectorFree[1] = false;
            fileSteam.Seek(0, SeekOrigin.Begin);
            for (var i = 0; i < SectorInts; i++)
            {
                var offset = ReadInt(fileSteam);
                _offsets[i] = offset;
                // Marks each sector of a stored chunk as used when its run lies inside the file;
                // for example, offset 0x0502 marks sectors 5 and 6, while runs past the end are
                // cached but not marked.
                if (offset != 0 && (offset >> 8) + (offset & 0xFF) <= _sectorFree.Count)
                {
                    for (var sectorNum = 0; sectorNum < (offset & 0xFF); sectorNum++)
                    {
                        _sectorFree[(offset >> 8) + sectorNum] = false;
                    }
                }
            }
            // The read position is now 4096, where the timestamp table directly follows the
            // location table.
            for (var i = 0; i < SectorInts; i++)
            {
                var lastModValue = ReadInt(fileSteam);
                _chunkTimestamps[i] = lastModValue;
            }
        }

        /// <summary>
        /// Read a signed integer in Big endian format
        /// </summary>
        /// <param name="file">The stream to read from</param>
        /// <returns>The integer value</returns>
        private int ReadInt(Stream file)
        {
            var a = file.ReadByte();
            var b = file.ReadByte();
            var c = file.ReadByte();
            var d = file.ReadByte();
            // ReadByte returns -1 at end of stream, which becomes 255 here.
            if (a < 0) a += byte.MaxValue + 1;
            if (b < 0) b += byte.MaxValue + 1;
            if (c < 0) c += byte.MaxValue + 1;
            if (d < 0) d += byte.MaxValue + 1;
            // Big-endian: bytes 00 00 05 02 give 0x0502 = 1282.
            return (a << 24) + (b << 16) + (c << 8) + (d << 0);
        }

        private void WriteInt(int v, Stream file)
        {
            file.WriteByte((byte) ((v >> 24) & 0xff));
            file.WriteByte((byte) ((v >> 16) & 0xff));
            file.WriteByte((byte) ((v >> 8) & 0xff));
            file.WriteByte((byte) ((v >> 0) & 0xff));
        }

        /// <summary>
        /// Scratch buffer holding the most recently serialized tree, overwritten per chunk by
        /// SaveCompressedFile and SaveFile.
        /// </summary>
        protected byte[] FileContents { get; set; }

        /// <summary>
        /// Saves the current NBT data to a file
        /// </summary>
        /// <param name="fileName">The file path to save the file to. If the file already exists, it will be overwritten</param>
        public void SaveCompressedFile(string fileName)
        {
            // The whole output is built in memory before the target file is created, and
            // File.Create replaces an existing file.
            using (var file = new MemoryStream())
            {
                SaveCompressedFile(file);
                file.Seek(0, SeekOrigin.Begin);
                var finfo = new FileInfo(fileName);
                if (finfo.Directory != null && !finfo.Directory.Exists)
                    finfo.Directory.Create();
                using (var fstream = File.Create(fileName))
                {
                    var buffer = new byte[BufferSize];
                    int read;
                    while ((read = file.Read(buffer, 0, buffer.Length)) != 0)
                    {
                        fstream.Write(buffer, 0, read);
                    }
                }
            }
        }

        public void SaveCompressedFile(Stream fileStream)
        {
            var nbtFiles = new List<NbtFile>(NbtFiles.Values);
            foreach (var nbt in nbtFiles)
            {
                // Trees without a root are skipped; each of the rest is gzipped separately and
                // written back to back.
                if (nbt.RootTag == null) continue;
                using (var memoryStream = new MemoryStream())
                {
                    var buffer = new byte[BufferSize];
                    nbt.RootTag.WriteTag(memoryStream);
                    memoryStream.Seek(0, SeekOrigin.Begin);
                    using (var finalMemoryStream = new MemoryStream())
                    {
                        using (var outStream = new GZipOutputStream(finalMemoryStream))
                        {
                            int read;
                            while ((read = memoryStream.Read(buffer, 0, buffer.Length)) != 0)
                            {
                                outStream.Write(buffer, 0, read);
                            }
                        }
                        // Read only after the gzip stream is disposed, because disposing writes
                        // the trailer that completes the data; ToArray still works on the closed
                        // MemoryStream.
                        FileContents = finalMemoryStream.ToArray();
                    }
                }
                for (var i = 0; i < FileContents.Length; i += BufferSize)
                {
                    var l = Math.Min(BufferSize, FileContents.Length - i);
                    fileStream.Write(FileContents, i, l);
                }
            }
        }

        /// <summary>
        /// Saves the current NBT data to a file
        /// </summary>
        /// <param name="dirName">The folder path to save the file to. If the folder already exists, it will be overwritten</param>
        public List<Vector2i> SaveFile(string dirName)
        {
            // Existing region files are opened and updated in place, not replaced; dirName needs a
            // trailing separator because paths are joined by concatenation.
            _dirName = dirName;
            var dinfo = new DirectoryInfo(_dirName);
            if (!dinfo.Exists) dinfo.Create();
            var nbtFiles = new List<Vector2i>(NbtFiles.Keys);
            var savedFiles = new List<Vector2i>(nbtFiles.Count);
            foreach (var i in nbtFiles)
            {
                SLogger.Log(SLogger.LogComponents.IO, () => "NBT - SaveFile - _saveStream.Open();");
                var fileName = FileBase.GetFileName(FileBase.GetFileCoords(i));
                lock (GetFileLocker(FileBase.GetFileCoords(i)))
                {
                    SLogger.Log(SLogger.LogComponents.IO,
                        () => "SaveFile GetSaveStream fileName - locked: " + fileName);
                    if (NbtFiles.ContainsKey(i))
                    {
                        try
                        {
                            // Opening the stream also reloads its tables through ReadOffsets,
                            // which Write relies on to pick sectors.
                            _saveStream = GetSaveStream(i);
                            // The chunk reaches the file only when this writer is disposed,
                            // because closing the chain calls ChunkBuffer.Close and then Write;
                            // this must happen before the finally closes _saveStream.
                            using (var outputStream = GetChunkDataOutputStream(new Vector2i(i.X & 31, i.Z & 31)))
                            {
                                SaveFile(outputStream, NbtFiles[i]);
                                savedFiles.Add(i);
                            }
                        }
                        finally
                        {
                            _saveStream.Close();
                            SLogger.Log(SLogger.LogComponents.IO, () => "NBT - Write - _saveStream.Close();");
                        }
                    }
                    SLogger.Log(SLogger.LogComponents.IO,
                        () => "SaveFile GetSaveStream fileName - released: " + fileName);
                }
            }
            return savedFiles;
        }

        /// <summary>
        /// Returns the object to lock when accessing the file
        /// </summary>
        /// <param name="coord">Coordinates of the chunk which is going to be saved or loaded</param>
        /// <returns>The object to lock</returns>
        public static object GetFileLocker(Vector2i coord)
        {
            return FileNameLocker;
        }

        /// <summary>
        /// Saves the current NBT data to a file
        /// </summary>
        /// <param name="fileStream">The file stream to save the file to, file is written to disk when stream is closed</param>
        /// <param name="nbtFile"></param>
        private void SaveFile(BinaryWriter fileStream, NbtFile nbtFile)
        {
            // A null root writes nothing into the writer.
            if (nbtFile.RootTag != null)
            {
                using (var memoryStream = new MemoryStream())
                {
                    nbtFile.RootTag.WriteTag(memoryStream);
                    FileContents = new byte[memoryStream.Length];
                    var buffer = new byte[memoryStream.Length];
                    int read;
                    var offset = 0;
                    var count = buffer.Length;
                    memoryStream.Seek(0, SeekOrigin.Begin);
                    while (offset < memoryStream.Length
                           &&
                           (read = memoryStream.Read(buffer, offset, count)) != 0)
                    {
                        Buffer.BlockCopy(buffer, 0, FileContents, offset, read);
                        offset += read;
                    }
                }
            }
            else
            {
                return;
            }

            // Write the final result
            var k = 0;
            // Writes in pieces of at most 4096 bytes; for example, 10000 bytes go out as 4096,
            // 4096 and 1808.
            var length = BufferSize > FileContents.Length ? FileContents.Length : BufferSize;

            while (k < FileContents.Length)
            {
                if (k + length > FileContents.Length)
                {
                    length = FileContents.Length - k;
                }
                fileStream.Write(FileContents, k, length);
                k += BufferSize;
            }
        }

        /// <summary>
        /// Called from ChunkBuffer.Close with the compressed chunk; places it in the open region
        /// file and updates its location and timestamp entries on disk.
        /// </summary>
        public void Write(int x, int z, byte[] data, int length)
        {
            SLogger.Log(SLogger.LogComponents.IO, () => "NBT - Write - begin");
            var offset = GetOffset(x, z);
            var sectorNumber = offset >> 8;
            var sectorsAllocated = offset & 0xFF;
            // Example: length 5000 gives 5005/4096 + 1 = 2 sectors; a total that is an exact
            // multiple of 4096 still adds one sector.
            var sectorsNeeded = (length + ChunkHeaderSize)/SectorBytes + 1;
            // The count must fit in the low byte of the location entry, so chunks needing 256 or
            // more sectors are not written.
            if (sectorsNeeded >= 256)
            {
                return;
            }
            // Same size as the existing allocation: the data is overwritten in place and the
            // location entry is left unchanged.
            if (sectorNumber != 0 && sectorsAllocated == sectorsNeeded)
            {
                WriteArray(sectorNumber, data, length);
            }
            else
            {
                // Without a prior ReadOffsets the free list starts empty, so the search below
                // finds nothing and the file is extended.
                if (ReferenceEquals(_sectorFree, null))
                {
                    _sectorFree = new List<bool>(sectorsNeeded);
                }
                if (_chunkTimestamps == null)
                {
                    _chunkTimestamps = new int[SectorInts];
                }
                // Releases the chunk's old sectors first, so they can be reused, possibly by the
                // same chunk.
                for (var i = 0; i < sectorsAllocated; i++)
                {
                    _sectorFree[sectorNumber + i] = true;
                }
                // First-fit search for sectorsNeeded consecutive free sectors; with flags
                // F,F,T,F,T,T,T and 2 needed, the run at 2 breaks at 3, and the run from 4 reaches
                // 2 at 5, so sectorIndex is 4.
                var sectorIndex = _sectorFree.IndexOf(true);
                var conseq = 0;
                if (sectorIndex != -1)
                {
                    for (var i = sectorIndex; i < _sectorFree.Count; i++)
                    {
                        if (conseq != 0)
                        {
                            if (_sectorFree[i])
                            {
                                conseq++;
                            }
                            else
                            {
                                conseq = 0;
                            }
                        }
                        else if (_sectorFree[i])
                        {
                            sectorIndex = i;
                            conseq = 1;
                        }
                        if (conseq >= sectorsNeeded)
                        {
                            break;
                        }
                    }
                }
                if (conseq >= sectorsNeeded)
                {
                    sectorNumber = sectorIndex;
                    SetOffset(x, z, sectorNumber << 8 | sectorsNeeded);
                    for (var i = 0; i < sectorsNeeded; i++)
                    {
                        _sectorFree[sectorNumber + i] = false;
                    }
                    WriteArray(sectorNumber, data, length);
                }
                else
                {
                    /*
					 * no free sectors big enough, so extend the
					 * file instead
					 */
                    _saveStream.Seek(_saveStream.Length, SeekOrigin.Begin);
                    // New sectors are numbered from the current flag count, which stands in for
                    // the file's sector count.
                    sectorNumber = _sectorFree.Count;
                    for (var i = 0; i < sectorsNeeded; i++)
                    {
                        _saveStream.Write(EmptySector, 0, EmptySector.Length);
                        _sectorFree.Add(false);
                    }
                    _sizeDelta += SectorBytes*sectorsNeeded;

                    WriteArray(sectorNumber, data, length);
                    SetOffset(x, z, sectorNumber << 8 | sectorsNeeded);
                }
            }
            var d = DateTime.Now.Millisecond/1000L;
            SetTimestamp(x, z, (int) d);
        }

        /// <summary>
        /// The timestamp table starts at byte 4096, so slot 67 is written at 4096 + 67*4 = 4364.
        /// </summary>
        private void SetTimestamp(int x, int z, int value)
        {
            _chunkTimestamps[x + z*32] = value;
            _saveStream.Seek(SectorBytes + (x + z*32)*4, SeekOrigin.Begin);
            WriteInt(value, _saveStream);
        }

        /// <summary>
        /// Updates the cache and the file together; for example, sector 5 with 2 sectors packs as 5
        /// &lt;&lt; 8 | 2 = 0x502 and is written for slot 67 at byte 268.
        /// </summary>
        private void SetOffset(int x, int z, int offset)
        {
            _offsets[x + z*32] = offset;
            _saveStream.Seek((x + z*32)*4, SeekOrigin.Begin);
            WriteInt(offset, _saveStream);
        }

        /// <summary>
        /// Lays out what LoadFileInternal reads back: length + 1 (counting the type byte), the type
        /// byte, then the data.
        /// </summary>
        private void WriteArray(int sectorNumber, byte[] data, int length)
        {
            _saveStream.Seek(sectorNumber*SectorBytes, SeekOrigin.Begin);
            WriteInt(length + 1, _saveStream);
            _saveStream.WriteByte(VersionDeflate);
            _saveStream.Write(data, 0, length);
        }

        private BinaryWriter GetChunkDataOutputStream(Vector2i pos)
        {
            // Positions must be local slots 0..31; SaveFile masks with 31 before calling.
            if (OutOfBounds(pos))
            {
                throw new IndexOutOfRangeException("OutOfBounds");
            }
            // The chain is a BinaryWriter over a zlib stream at level 9, over a ChunkBuffer that
            // hands its bytes to this processor's Write when closed.
            return new BinaryWriter(new ZOutputStream(new ChunkBuffer(pos, this), 9));
        }

        private static bool OutOfBounds(Vector2i pos)
        {
            return pos.X < 0 || pos.X >= 32 || pos.Z < 0 || pos.Z >= 32;
        }

        #endregion

        /// <summary>
        /// Loaded or created trees keyed by chunk coordinates; LoadFile replaces the whole
        /// dictionary.
        /// </summary>
        public Dictionary<Vector2i, NbtFile> NbtFiles { get; private set; }

        /// <summary>
        /// Returns the tree already at coords, or adds and returns a new one with an empty root
        /// compound; with no argument the key is default(Vector2i).
        /// </summary>
        public NbtFile CreateFile(Vector2i coords = default(Vector2i))
        {
            if (NbtFiles.ContainsKey(coords))
            {
                return NbtFiles[coords];
            }
            NbtFiles.Add(coords, new NbtFile());
            return NbtFiles[coords];
        }

        /// <summary>
        /// The caller owns and must close the stream; ReadOffsets may append header bytes to a new
        /// or short file.
        /// </summary>
        private FileStream GetSaveStream(Vector2i coords)
        {
            var regionName = FileBase.GetFileName(FileBase.GetFileCoords(coords));
            var fileStream = File.Open(_dirName + regionName, FileMode.OpenOrCreate, FileAccess.ReadWrite);
            ReadOffsets(fileStream);
            return fileStream;
        }
    }
}
