/*
 * Reads chunks from region files stored in NBT form and writes them back, converting between NBT
 * byte arrays and chunk content objects with block, light, biome and height-map data. Requested
 * positions are grouped by region file, and each region is handled between a wait on the shared
 * `_sync` event and a later set, so this instance handles one region at a time across LoadChunks,
 * SaveChunks and GetMapSize. Loading registers tile entities right away, but entity creation is
 * queued to the main thread and raises EntityLoading. Saving packs the block arrays, updates or
 * creates each chunk's tags, and collects entities through EntitySaving and tile entities from the
 * tile-entity service. After writing a region, saving drops the cached load copy of that region.
 */
namespace Planet.Tools.FileProcessing
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Threading;

    using LibNbt;
    using LibNbt.Tags;

    using Planet.Controller;
    using Planet.Enums;
    using Planet.Enums.Thread;
    using Planet.Model.Map;
    using Planet.Model.Map.Block;
    using Planet.Model.Singleplayer.Entity;
    using Planet.Model.Singleplayer.TileEntity;
    using Planet.Service.ChunkContent;
    using Planet.Service.Singleplayer;
    using Planet.Service.Singleplayer.ChunkContent.Biome;
    using Planet.Service.Singleplayer.Difficulty;
    using Planet.Tools.Map;

    using UnityEngine;

    using Uniject.Interface;

    public class ChunkProcessor : FileBase, IChunkProcessor, IReleasable
    {
        #region Fields

        private readonly IBiomeLibrary _biomeLibrary;

        private readonly IThreadController _threadController;

        private readonly IChunkContentFactory _chunkContentFactory;

        private readonly IBlockSet _blockSet;

        private readonly ITileEntityService _tileEntityService;

        private readonly IBlockDataFactory _blockDataFactory;

        private readonly ISingleplayerEntityFactory _singleplayerEntityFactory;

        /// <summary>
        /// Parses region bytes for LoadChunks and GetMapSize; its NbtFiles holds the chunks from
        /// its most recent parse, which is why callers copy or read it before the next parse.
        /// </summary>
        private readonly INbtFileProcessor _nbtLoadFileProcessor;

        /// <summary>
        /// Used only by SaveChunks, which also locks on this object so that concurrent saves run
        /// one after another; its parsed NbtFiles are edited in place and then written out by
        /// SaveFile.
        /// </summary>
        private readonly INbtFileProcessor _nbtSaveFileProcessor;

        private readonly IGameDifficulty _gameDifficulty;

        /// <summary>
        /// Last region file read for loading. LoadChunks reuses it when the region matches and
        /// Contents is not null, and SaveChunks clears its contents after writing the same region
        /// so stale bytes are not parsed again.
        /// </summary>
        private IFileContents _loadFileContents;

        /// <summary>
        /// Last region file read for saving; it is replaced for every region SaveChunks handles and
        /// is also shown in the warning logged when a load finds no chunks.
        /// </summary>
        private IFileContents _saveFileContents;

        /// <summary>
        /// Used as a gate: an operation waits until it is signaled, resets it to close it, and sets
        /// it again when done, so a second region operation blocks until the first finishes.
        /// </summary>
        private readonly ManualResetEvent _sync;

        /// <summary>
        /// Serializes LoadChunks and GetMapSize, which both replace _loadFileContents and reuse
        /// _nbtLoadFileProcessor.
        /// </summary>
        private readonly object _loadLock = new object();

        #endregion Fields

        #region Constructors

        public ChunkProcessor(
            IThreadController threadController,
            IChunkContentFactory chunkContentFactory,
            IBlockSet blockSet,
            ITileEntityService tileEntityService,
            IBlockDataFactory blockDataFactory,
            ISingleplayerEntityFactory singleplayerEntityFactory,
            INbtFileProcessor nbtLoadFileProcessor,
            INbtFileProcessor nbtSaveFileProcessor,
            IGameDifficulty gameDifficulty,
            IBiomeLibrary biomeLibrary)
        {
            this._threadController = threadController;
            this._chunkContentFactory = chunkContentFactory;
            this._blockSet = blockSet;
            this._tileEntityService = tileEntityService;
            this._blockDataFactory = blockDataFactory;
            this._singleplayerEntityFactory = singleplayerEntityFactory;
            this._nbtLoadFileProcessor = nbtLoadFileProcessor;
            this._nbtSaveFileProcessor = nbtSaveFileProcessor;
            this._gameDifficulty = gameDifficulty;
            this._biomeLibrary = biomeLibrary;

            // Created signaled so the first operation passes the gate without blocking.
            this._sync = new ManualResetEvent(true);

            if (this._loadFileContents == null) this._loadFileContents = new FileContents();
            if (this._saveFileContents == null) this._saveFileContents = new FileContents();
        }

        #endregion Constructors

        #region Public methods

        public Couple<IndexedDictionary<Vector2i, IChunkContent>, List<Vector2i>> LoadChunks(IList<Vector2i> coords)
        {
            SLogger.Log(SLogger.LogComponents.IO, () => "ChunkProcessor - LoadChunks - enter");
            // An empty request is an error rather than an empty result.
            if (coords.Count == 0) throw new ArgumentException("Must give coords");

            lock (this._loadLock)
            {
                // Positions that fall in the same region file collapse into one entry, so each
                // region file is read and parsed at most once per call.
                Dictionary<Vector2i, Vector2i[]> regions = this.GroupCoordsByRegion(coords);

                IndexedDictionary<Vector2i, IChunkContent> loadedChunks = new IndexedDictionary<Vector2i, IChunkContent>(regions.Count);
                List<Vector2i> emptyChunkIndexes = new List<Vector2i>();

                foreach (KeyValuePair<Vector2i, Vector2i[]> regionEntry in regions)
                {
                    Vector2i fileCoords = regionEntry.Key;

                    // Waits for any operation in progress, so loading does not read a file while a
                    // save of that region may be in progress.
                    SLogger.Log(SLogger.LogComponents.IO, () => "ChunkProcessor - LoadChunks - semaphore wait");
                    // Holding the lock around WaitOne and Reset makes them one step, so two
                    // threads cannot both pass WaitOne before either has closed the gate.
                    lock (this._sync)
                    {
                        this._sync.WaitOne();
                        SLogger.Log(SLogger.LogComponents.IO, () => "ChunkProcessor - LoadChunks - semaphore lock");
                        this._sync.Reset();
                    }

                    try
                    {
                    // The cached bytes are reused only for the same region and only if a save has
                    // not cleared them; otherwise the file is read again from disk.
                    if (this._loadFileContents == null || this._loadFileContents.Contents == null || this._loadFileContents.Coordinates != fileCoords)
                    {
                        this._loadFileContents = this.LoadFile(fileCoords);
                    }

                    if (this._loadFileContents.Contents == null)
                    {
                        throw new InvalidOperationException("_fileContents.Contents == null");
                    }

                    // The cached stream may have been left at its end by an earlier parse, so it
                    // is rewound before parsing again.
                    this._loadFileContents.Contents.Seek(0, SeekOrigin.Begin);
                    this._nbtLoadFileProcessor.LoadFile(this._loadFileContents.Contents, false, regionEntry.Value);

                    // Copied because the parser's NbtFiles is overwritten by its next LoadFile
                    // call, including the call made for the next region.
                    Dictionary<Vector2i, NbtFile> nbtFiles = new Dictionary<Vector2i, NbtFile>(this._nbtLoadFileProcessor.NbtFiles);
                    // Positions are reported as empty only when the parser finds none of this
                    // region's chunks; if only some are found, the missing ones appear in neither
                    // result.
                    if (nbtFiles.Count == 0 && regionEntry.Value.Length > 0)
                    {
                        foreach (Vector2i position in regionEntry.Value)
                        {
                            emptyChunkIndexes.Add(position);
                        }
                    }

                    IndexedDictionary<Vector2i, IChunkContent> region = new IndexedDictionary<Vector2i, IChunkContent>();

                    foreach (KeyValuePair<Vector2i, NbtFile> chunkRec in nbtFiles)
                    {
                        NbtFile fileChunk = chunkRec.Value;
                        // Blocks, SkyLight and BlockLight are required tags, while Data,
                        // LightCalculated and Biomes are optional and fall back to zero data,
                        // false and the factory's default biomes.
                        NbtByteArray nbtBlocks = fileChunk.Query<NbtByteArray>("//Level/Blocks");
                        NbtByteArray nbtSkyLight = fileChunk.Query<NbtByteArray>("//Level/SkyLight");
                        NbtByteArray nbtBlockLight = fileChunk.Query<NbtByteArray>("//Level/BlockLight");
                        NbtByteArray nbtDatas = null;
                        if (fileChunk.Contains("//Level/Data")) nbtDatas = fileChunk.Query<NbtByteArray>("//Level/Data");

                        bool lightCalculated = false;
                        if (fileChunk.Contains("//Level/LightCalculated")) lightCalculated = fileChunk.Query<NbtByte>("//Level/LightCalculated").Value == 1;

                        IChunkContent chunkContent = this.CreateChunkContent(nbtBlocks, nbtDatas, nbtSkyLight, nbtBlockLight, lightCalculated);

                        // Loading biomes
                        if (fileChunk.Contains("//Level/Biomes"))
                        {
                            // Biomes are stored as 256 bytes with index y * 16 + z; for example y
                            // = 2, z = 5 reads byte 37. SaveChunks writes them in the same order.
                            byte[] biomesArr = fileChunk.Query<NbtByteArray>("//Level/Biomes").Value;
                            for (int y = 0; y < 16; y++)
                            {
                                for (int z = 0; z < 16; z++)
                                {
                                    int biomeArrIndex = y * 16 + z;
                                    chunkContent.Biomes[y][z] = biomesArr[biomeArrIndex];
                                }
                            }
                        }

                        // The biome in the last column alone decides precipitation and temperature
                        // for the whole chunk.
                        byte biomId = chunkContent.Biomes[15][15];
                        // Any exception while looking up or reading the biome is logged with its
                        // id, and loading goes on with CanPrecipitate and Temperature left
                        // unchanged.
                        try
                        {
                            IBiomeGenBase biom;
                            this._biomeLibrary.BiomesList.TryGetValue(biomId, out biom);

                            chunkContent.CanPrecipitate = biom.IsCanPrecipitate;
                            chunkContent.Temperature = biom.Temperature;
                        }
                        catch (Exception ex)
                        {
                            SLogger.LogException(ex);
                            SLogger.LogForcibly("biomId: " + biomId);
                        }

                        // Recomputes each column's height by scanning every y, so the value ends
                        // as one above the topmost block that is opaque or fluid. This counts
                        // fluids, which CreateChunkContent's own height pass skips.
                        for (int z = 0; z < 16; z++)
                        {
                            for (int x = 0; x < 16; x++)
                            {
                                for (int y = 0; y < Chunk.SIZE_Y; y++)
                                {
                                    // Blocks are laid out with x varying fastest and y in steps of
                                    // 16, and z shifted by SIZE_YZ_BITS; SaveChunks and
                                    // CreateChunkContent use the same formula.
                                    BlockData blockData = chunkContent.Blocks[x + (y << 4) + (z << Chunk.SIZE_YZ_BITS)];
                                    if (!blockData.IsTransparent || blockData.IsFluid)
                                    {
                                        chunkContent.HeightMap[z][x] = (byte)(y + 1);
                                    }
                                }
                            }
                        }

                        if (fileChunk.Contains<NbtList>("//Level/Entities"))
                        {
                            // The pair is copied into a local so that each queued closure captures
                            // this chunk's record.
                            KeyValuePair<Vector2i, NbtFile> chunkRec1 = chunkRec;
                            // Entities are built later on the main thread, so they may appear
                            // after LoadChunks has returned, and the closure reads the NbtFile at
                            // that time.
                            Action func = () =>
                            {
                                List<NbtTag> entitiesTags = chunkRec1.Value.Query<NbtList>("//Level/Entities").Tags;
                                foreach (NbtTag fileEntity in entitiesTags)
                                {
                                    // Enum.Parse throws when the stored Id does not name an
                                    // EntityType member, and this happens inside the main-thread
                                    // task.
                                    string type = fileEntity.Query<NbtString>("//Id").Value;
                                    ISingleplayerEntity entity = this._singleplayerEntityFactory.CreateEntity(
                                        (EntityType)Enum.Parse(typeof(EntityType), type));

                                    // A null factory result, or a hostile entity while peaceful
                                    // mode is on, is skipped and never reaches EntityLoading.
                                    if (entity == null || this._gameDifficulty.PeacefulMode && entity.EntityType.IsHostileEntity())
                                    {
                                        continue;
                                    }

                                    NbtCompound nbtCompound = fileEntity.Query<NbtCompound>(string.Empty);
                                    // Subscribers receive the entity's full compound and are
                                    // responsible for reading its remaining fields.
                                    this.OnEntityLoading(entity, nbtCompound);
                                }
                            };
                            this._threadController.AddTaskToMainThread(func, false, TaskType.Default);
                        }

                        if (fileChunk.Contains<NbtList>("//Level/TileEntities"))
                        {
                            KeyValuePair<Vector2i, NbtFile> chunkRec1 = chunkRec;
                            // Tile entities are created and registered on the calling thread,
                            // unlike entities.
                            List<NbtTag> tileEntitiesTags = chunkRec1.Value.Query<NbtList>("//Level/TileEntities").Tags;
                            foreach (NbtTag fileTileEntity in tileEntitiesTags)
                            {
                                // The tile-entity type is read from a lowercase "id" key, while
                                // entities above use "Id".
                                string type = fileTileEntity.Query<NbtString>("//id").Value;

                                ISingleplayerTileEntity tileEntity = this._tileEntityService.CreateTileEntity(
                                    (TileEntityType)Enum.Parse(typeof(TileEntityType), type));

                                tileEntity.ReadfromNbtFile(fileTileEntity.Query<NbtCompound>(string.Empty));
                                // Registration uses the chunk and block positions the tile entity
                                // read from its own compound.
                                this._tileEntityService.Add(tileEntity, tileEntity.ChunkPosition, tileEntity.BlockPosition);
                            }
                        }

                        // Only chunks the parser returned are added, so the result may hold fewer
                        // entries than were requested.
                        region.Add(chunkRec.Key, chunkContent);
                    }

                    // An empty region produces a warning that lists the cached load and save
                    // regions, the requested region and each requested chunk.
                    if (region.Count == 0)
                    {
                        StringBuilder message = new StringBuilder("Chunks don't loaded\r\n");
                        message.AppendLine("Current _loadFileContents:" + this._loadFileContents.Coordinates);
                        if (this._saveFileContents != null) message.AppendLine("\r\nCurrent _saveFileContents:" + this._saveFileContents.Coordinates);
                        message.AppendFormat("\r\nRequested region: {0}", regionEntry.Key);
                        message.AppendLine("Requested chunks:");
                        foreach (Vector2i vec in regionEntry.Value)
                        {
                            message.AppendLine();
                            message.Append(vec);
                        }

                        SLogger.LogWarning(SLogger.LogComponents.IO, () => message.ToString());
                    }

                    loadedChunks.AddRange(region);
                    }
                    finally
                    {
                    SLogger.Log(SLogger.LogComponents.IO, () => "ChunkProcessor - LoadChunks - semaphore release");
                    // Reopened in finally so that an exception during parsing does not leave later
                    // loads and saves blocked.
                    this._sync.Set();
                    }
                }

                // The first item holds the loaded chunks keyed by position, and the second holds
                // positions in regions where nothing was found.
                return new Couple<IndexedDictionary<Vector2i, IChunkContent>, List<Vector2i>>(loadedChunks, emptyChunkIndexes);
            }
        }

        public event Action<ISingleplayerEntity, NbtCompound> EntityLoading;

        private void OnEntityLoading(ISingleplayerEntity entity, NbtCompound nbtCompound)
        {
            // Copied to a local so the handler cannot become null between the check and the call.
            Action<ISingleplayerEntity, NbtCompound> handler = this.EntityLoading;
            if (handler != null) handler(entity, nbtCompound);
        }

        public List<Vector2i> SaveChunks(List<SavedChunkData> chunks)
        {
            SLogger.Log(SLogger.LogComponents.IO, () => "ChunkProcessor - SaveChunks - enter");
            List<Vector2i> needRecreteMapList = new List<Vector2i>();

            if (chunks.Count == 0)
            {
                // No chunks means nothing is written and an empty list is returned.
                return needRecreteMapList;
            }

            lock (this._nbtSaveFileProcessor)
            {
                Dictionary<Vector2i, SavedChunkData[]> regions = this.GroupChunksByRegion(chunks);
                // Block ids and Data take one byte per block, 4096 bytes for each chunklet up to
                // Map.MaxChunkletY; each light array takes half that, as two 4-bit values share a
                // byte.
                int SIZE = 4096 * Map.MaxChunkletY;

                foreach (KeyValuePair<Vector2i, SavedChunkData[]> regionEntry in regions)
                {
                    Vector2i fileCoords = regionEntry.Key;
                    // Waits for any operation in progress, mirroring the wait in LoadChunks.
                    SLogger.Log(SLogger.LogComponents.IO, () => "ChunkProcessor - SaveChunks - semaphore wait");
                    lock (this._sync)
                    {
                        this._sync.WaitOne();
                        SLogger.Log(SLogger.LogComponents.IO, () => "ChunkProcessor - SaveChunks - semaphore lock");
                        this._sync.Reset();
                    }
                    
                    // The save path always reads the region file from disk again instead of
                    // reusing _saveFileContents.
                    this._saveFileContents = this.LoadFile(fileCoords);
                    // Only an existing file is parsed, and only the chunks being saved are
                    // requested from it.
                    if (this._saveFileContents.Contents != null)
                    {
                        var arr = regionEntry.Value.Select(c => c.Position).ToArray();
                        this._nbtSaveFileProcessor.LoadFile(this._saveFileContents.Contents, false, arr);
                    }

                    int datasLength = SIZE >> 1;

                    for (int ch = 0; ch < regionEntry.Value.Length; ch++)
                    {
                        SavedChunkData chunk = regionEntry.Value[ch];

                        // Fresh zeroed arrays are needed for every chunk because the light nibbles
                        // below are OR-ed in.
                        byte[] blocks = new byte[SIZE];
                        byte[] datas = new byte[SIZE];
                        byte[] skyLight = new byte[datasLength];
                        byte[] blockLight = new byte[datasLength];

                        for (int y = 0; y < Chunk.SIZE_Y; y++)
                        {
                            for (int z = 0; z < 16; z++)
                            {
                                int yzIndex = (y << 4) + (z << Chunk.SIZE_YZ_BITS);
                                for (int x = 0; x < 16; x++)
                                {
                                    int index = x + (y << 4) + (z << Chunk.SIZE_YZ_BITS);
                                    BlockData blockData = chunk.BlockData[index];
                                    // A block id the block set does not resolve to a block is
                                    // written as 0.
                                    Block block = this._blockSet[blockData.Id];

                                    byte data = blockData.Metadata;
                                    byte sky = blockData.SkyLight;
                                    byte blo = blockData.BlockLight;

                                    byte b = 0;
                                    if (block != null) b = block.Id;

                                    // Equal to index above; it selects the byte in the block and
                                    // Data arrays, and halved it selects the light byte.
                                    int xyzIndex = yzIndex + x;
                                    int dataIndex = xyzIndex >> 1;

                                    blocks[xyzIndex] = b;
                                    // Data keeps one full byte per block and is not nibble-packed
                                    // like the light values.
                                    datas[xyzIndex] = data;

                                    // Even indices fill the low nibble and odd indices the high
                                    // nibble of the same byte; for example, indices 4 and 5 share
                                    // light byte 2, with index 5 shifted up by 4.
                                    if (xyzIndex % 2 == 1)
                                    {
                                        sky <<= 4;
                                        blo <<= 4;
                                    }

                                    // OR-ing keeps the nibble already written by the neighbouring
                                    // block; CreateChunkContent reverses this with a shift or a
                                    // mask of 15.
                                    skyLight[dataIndex] |= sky;
                                    blockLight[dataIndex] |= blo;
                                }
                            }
                        }

                        Vector2i position = chunk.Position;
                        byte lightCalculated = (byte)(chunk.LightCalculated ? 1 : 0);
                        // When the chunk has no biomes, all 256 bytes stay zero.
                        byte[] biomesByteArr = new byte[256];
                        int biomesArrIndex = 0;
                        if (chunk.Biomes != null)
                        {
                            for (int y = 0; y < 16; y++)
                            {
                                for (int z = 0; z < 16; z++)
                                {
                                    biomesByteArr[biomesArrIndex++] = chunk.Biomes[y][z];
                                }
                            }
                        }

                        // get file
                        NbtFile file;
                        // An existing chunk keeps its other tags; only the arrays and flags are
                        // replaced, and tags absent from older files are added.
                        if (this._nbtSaveFileProcessor.NbtFiles.ContainsKey(position))
                        {
                            file = this._nbtSaveFileProcessor.NbtFiles[position];
                            file.Query<NbtByteArray>("//Level/Blocks").Value = blocks;
                            file.Query<NbtByteArray>("//Level/SkyLight").Value = skyLight;
                            file.Query<NbtByteArray>("//Level/BlockLight").Value = blockLight;

                            if (file.Contains("//Level/Data")) file.Query<NbtByteArray>("//Level/Data").Value = datas;
                            else file.Query<NbtCompound>("//Level").Tags.Add(new NbtByteArray("Data", datas));

                            if (file.Contains("//Level/LightCalculated")) file.Query<NbtByte>("//Level/LightCalculated").Value = lightCalculated;
                            else file.Query<NbtCompound>("//Level").Tags.Add(new NbtByte("LightCalculated", lightCalculated));

                            if (file.Contains("//Level/Biomes")) file.Query<NbtByteArray>("//Level/Biomes").Value = biomesByteArr;
                            else file.Query<NbtCompound>("//Level").Tags.Add(new NbtByteArray("Biomes", biomesByteArr));
                        }
                        else
                        {
                            // A chunk not yet in the file gets a complete Level compound with its
                            // position and empty entity lists, so the entity and tile-entity
                            // queries below find their lists.
                            this._nbtSaveFileProcessor.CreateFile(position);
                            file = this._nbtSaveFileProcessor.NbtFiles[position];

                            file.RootTag.Tags.Add(
                                new NbtCompound("Level", new List<NbtTag>
                                {
                                    new NbtInt("xPos", chunk.Position.X),
                                    new NbtInt("zPos", chunk.Position.Z),

                                    new NbtByteArray("Blocks", blocks),
                                    new NbtByteArray("SkyLight", skyLight),
                                    new NbtByteArray("BlockLight", blockLight),
                                    new NbtByteArray("Data", datas),
                                    new NbtByte("LightCalculated", lightCalculated),
                                    new NbtList("Entities", new List<NbtTag>(), NbtTagType.TAG_Compound),
                                    new NbtList("TileEntities", new List<NbtTag>(), NbtTagType.TAG_Compound),
                                    new NbtByteArray("Biomes", biomesByteArr)
                                }));
                        }

                        // entities
                        List<NbtTag> entitiesList = new List<NbtTag>();
                        // Subscribers fill the list with the entity compounds for this chunk
                        // position.
                        this.OnEntitySaving(chunk.Position, entitiesList);
                        // The stored list is always cleared, so with no subscribers or no entities
                        // the chunk is saved with no entities.
                        file.RootTag.Query<NbtList>("//Level/Entities").Tags.Clear();

                        if (entitiesList.Count > 0)
                            file.RootTag.Query<NbtList>("//Level/Entities").Tags.AddRange(entitiesList);

                        // tileEntity
                        List<NbtTag> tileEntitiesList = new List<NbtTag>();
                        // Tile entities come from the service's current state for this chunk, and
                        // the stored list is replaced the same way as for entities.
                        List<ISingleplayerTileEntity> tileEntities = this._tileEntityService.GetTileEntitiesByChunk(chunk.Position);
                        if (tileEntities != null)
                            for (int i = 0; i < tileEntities.Count; i++)
                            {
                                ISingleplayerTileEntity tileEntity = tileEntities[i];
                                NbtCompound nbtCompound = new NbtCompound(string.Empty);
                                tileEntity.WriteToNbtFile(nbtCompound);
                                tileEntitiesList.Add(nbtCompound);
                            }
                        file.RootTag.Query<NbtList>("//Level/TileEntities").Tags.Clear();
                        if (tileEntitiesList.Count > 0)
                            file.RootTag.Query<NbtList>("//Level/TileEntities").Tags.AddRange(tileEntitiesList);
                    }

                    // Writes the parsed region into the region directory and adds the positions
                    // SaveFile returns to the result.
                    needRecreteMapList.AddRange(this._nbtSaveFileProcessor.SaveFile(SavedGame.RegionDirectory.FullName));

                    // Clears the cached load bytes for this region so the next LoadChunks reads
                    // the newly written file.
                    if (this._loadFileContents != null && this._loadFileContents.Coordinates == this._saveFileContents.Coordinates)
                    {
                        this._loadFileContents.SetContents(null);
                    }

                    SLogger.Log(SLogger.LogComponents.IO, () => "ChunkProcessor - LoadChunks - semaphore release");
                    this._sync.Set();
                }
            }

            return needRecreteMapList;
        }

        public event Action<Vector2i, List<NbtTag>> EntitySaving;

        private void OnEntitySaving(Vector2i position, List<NbtTag> entitiesList)
        {
            // With no subscribers the list stays empty and the chunk's entities are cleared.
            if (this.EntitySaving != null)
            {
                this.EntitySaving(position, entitiesList);
            }
        }

        /// <summary>
        /// Return amount of chunks on each side of the map
        /// </summary>
        public Vector2i? GetMapSize()
        {
            if (this._loadFileContents == null) this._loadFileContents = new FileContents();

            lock (this._loadLock)
            {
                // Only the region that holds chunk (0, 0) is examined.
                var fileCoords = GetFileCoords(Vector2i.Zero);

                // This waits for any operation in progress, then resets the event. A missing
                // region file passes null contents to the parser.
                lock (this._sync)
                {
                    this._sync.WaitOne();
                    this._sync.Reset();
                }

                try
                {
                    SLogger.Log(SLogger.LogComponents.IO, () => "GetMapSize - LoadFile open: " + fileCoords);
                    // Replaces the load cache, so a following LoadChunks for the same region can
                    // reuse these bytes.
                    this._loadFileContents = this.LoadFile(fileCoords);

                    SLogger.Log(SLogger.LogComponents.IO, () => "GetMapSize - LoadFile open: " + fileCoords);
                    this._nbtLoadFileProcessor.LoadFile(this._loadFileContents.Contents, false, new Vector2i[0]);

                    // Null is returned when the region file yields no chunks, including when it
                    // does not exist.
                    if (this._nbtLoadFileProcessor.NbtFiles.Count == 0)
                    {
                        return null;
                    }

                    // The result holds the largest X and the largest Z found among the parsed
                    // chunks, taken separately; for example, chunks at (0,0), (3,1) and (2,5) give
                    // (3,5).
                    Vector2i loadedRandomChunkPosition = new Vector2i(
                        this._nbtLoadFileProcessor.NbtFiles.Max(f => f.Key.X),
                        this._nbtLoadFileProcessor.NbtFiles.Max(f => f.Key.Z));

                    return loadedRandomChunkPosition;
                }
                finally
                {
                    // Reopened in finally so the early null return and any parse exception still
                    // release waiting operations.
                    this._sync.Set();
                }
            }
        }
        #endregion Public methods

        #region Private methods

        /// <summary>
        /// Builds one chunk from its NBT arrays: decodes each block's id, data and two light
        /// nibbles, then records the height of each column's topmost opaque block.
        /// </summary>
        private IChunkContent CreateChunkContent(NbtByteArray nbtBlocks, NbtByteArray datas, NbtByteArray skyLights, NbtByteArray blockLights, bool lightCalculated)
        {
            IChunkContent chunkContent = this._chunkContentFactory.Create();

            for (int y = 0; y < Chunk.SIZE_Y; y++)
            {
                for (int z = 0; z < 16; z++)
                {
                    int yzIndex = (y << 4) + (z << Chunk.SIZE_YZ_BITS);
                    for (int x = 0; x < 16; x++)
                    {
                        int xyzIndex = yzIndex + x;
                        byte id = nbtBlocks.Value[xyzIndex];

                        // The bottom layer is forced to id 7 whatever the file stores.
                        if (y == 0) id = 7;

                        // Missing or short Data gives metadata 0 for the affected blocks.
                        byte data = datas == null || datas.Value.Length <= xyzIndex ? (byte)0 : datas.Value[xyzIndex];

                        int dataIndex = xyzIndex >> 1;
                        bool odd = xyzIndex % 2 == 1;

                        byte sky = skyLights.Value[dataIndex];
                        byte blo = blockLights.Value[dataIndex];

                        // Reverses the packing in SaveChunks; for a stored byte of 163, an even
                        // index gets 163 & 15 = 3 and an odd index gets 163 >> 4 = 10.
                        if (odd)
                        {
                            sky >>= 4;
                            blo >>= 4;
                        }
                        else
                        {
                            sky &= 15;
                            blo &= 15;
                        }

                        // Ids the block set does not report as present are loaded as 0.
                        if (id != 0 && !this._blockSet.IsPresent(id))
                        {
                            id = 0;
                        }

                        BlockData blockData = this._blockDataFactory.CreateBlockData(id, data, sky, blo);

                        chunkContent.Blocks[x + (y << 4) + (z << Chunk.SIZE_YZ_BITS)] = blockData;

                        // The height only grows as y rises, so it ends one above the topmost
                        // non-transparent block and stays 0 for a column with none.
                        if (!blockData.IsTransparent && y >= chunkContent.HeightMap[z][x])
                        {
                            chunkContent.HeightMap[z][x] = (byte)(y + 1);
                        }
                    }
                }
            }

            chunkContent.LightCalculated = lightCalculated;

            return chunkContent;
        }

        /// <summary>
        /// Groups the chunks to save by the region coordinates from GetFileCoords, keeping their
        /// original order within each group.
        /// </summary>
        private Dictionary<Vector2i, SavedChunkData[]> GroupChunksByRegion(List<SavedChunkData> chunks)
        {
            return chunks
                .GroupBy(x => GetFileCoords(x.Position))
                .ToDictionary(x => x.Key, x => x.ToArray());
        }

        /// <summary>
        /// Same grouping as GroupChunksByRegion, applied to bare positions for loading.
        /// </summary>
        private Dictionary<Vector2i, Vector2i[]> GroupCoordsByRegion(IEnumerable<Vector2i> coords)
        {
            return coords
                .GroupBy(GetFileCoords)
                .ToDictionary(x => x.Key, x => x.ToArray());
        }

        private IFileContents LoadFile(Vector2i fileCoords)
        {
            string fileName = GetFileName(fileCoords);
            // The file name is appended directly to the directory path, so any separator must come
            // from one of the two.
            string fileDirectory = SavedGame.RegionDirectory.FullName + fileName;

            // The per-region locker from NbtFileProcessor is held while the whole file is read
            // into memory, so the read does not overlap other code that holds the same locker.
            lock (NbtFileProcessor.GetFileLocker(fileCoords))
            {
                SLogger.Log(SLogger.LogComponents.IO, () => "ChunkProcessor LoadFile fileName - locked:" + fileName);
                // A missing file gives contents built from null bytes, which callers treat as an
                // absent region.
                IFileContents fc = new FileContents(File.Exists(fileDirectory) ? File.ReadAllBytes(fileDirectory) : null, fileCoords);
                SLogger.Log(SLogger.LogComponents.IO, () => "ChunkProcessor LoadFile fileName - released:" + fileName);

                return fc;
            }
        }
        #endregion Private methods

        /// <summary>
        /// Detaches all EntitySaving and EntityLoading subscribers and returns null.
        /// </summary>
        public IList<IReleasable> Release()
        {
            this.EntitySaving = null;
            this.EntityLoading = null;

            return null;
        }
    }
}
