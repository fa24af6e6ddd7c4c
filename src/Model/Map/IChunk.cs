using System;
using Planet.Controller.Map;
using Planet.Enums.View;
using Planet.Model.Map.Block;
using Planet.Tools.Map;

namespace Planet.Model.Map
{
    /// <summary>
    /// A map column chunk with blocks, lighting and land-rent state.
    /// </summary>
    public interface IChunk
    {
        /// <summary>
        /// Raised when the chunk is disposed, so holders can drop their references.
        /// </summary>
        event Action<IChunk> Disposed;

        BlockData[] Blocks { get; }
        IChunklet[] Chunklets { get; }
        /// <summary>
        /// Jagged arrays indexed first by x and then by z.
        /// </summary>
        short[][] HeightMap { get; }
        short[][] PrecipitationHeightMap { get; }
        bool IsDisposed { get; }

        /// <summary>
        /// Grayscaled chunk represent chunk that is not owned by player or his group. Using in runtime map view.
        /// </summary>
        bool IsGrayscale { get; set; }

        /// <summary>
        /// Chunk is ready and completely built and lighted.
        /// Reset in <see cref="Initialize" /> method.
        /// </summary>
        bool IsReady { get; set; }

        /// <summary>
        /// Rent state from the server, copied from IChunkContent.
        /// </summary>
        bool IsRentable { get; set; }

        bool IsSpawnChunk { get; set; }

        /// <summary>
        /// If true, this chunk will not be rendered on map. Used mostly as placeholder, so chunk view update (and shadow casting) is ignored. Default = false
        /// </summary>
        bool IsStub { get; }
        Vector2i Position { get; }
        long RenterId { get; set; }
        /// <summary>
        /// RentLeftTime and TTL both describe time left on the rent; the string forms are for
        /// display.
        /// </summary>
        long RentLeftTime { get; set; }
        string StringRentLeftTime { get; }
        /// <summary>
        /// Price to rent this chunk for one day.
        /// </summary>
        long DailyRentPrice { get; set; }

        /// <summary>
        /// Time to rent left in milliseconds
        /// </summary>
        long TTL { get; }

        string StringTTL { get; }

        void Dispose();

        /// <summary>
        /// Returns block data of chunk on that name local (chunk) position. parameter coordinates must be within the boundaries of chunk. There is no check for short and fast calls.
        /// </summary>
        /// <returns>block data struct, on position</returns>
        /// <param name="x">0 to 16</param>
        /// <param name="y">0 to 128</param>
        /// <param name="z">0 to 16</param>
        BlockData GetBlockData(int x, int y, int z);

        /// <summary>
        /// method must be called before any other, if chunk data are loaded, and can be displayed
        /// </summary>
        void Initialize(Vector2i pos, IChunkContent content, IChunkletsController chunkletsController, IBlockSet blockSet);

        void UpdateHasBlockOnHeightMapOnChunklets();

        /// <summary>
        /// Unlike SetBlockLite, these setters also update the view.
        /// </summary>
        void SetBlockData(BlockData blockData, Vector3i pos);

        void SetBlockData(BlockData blockData, int x, int y, int z);

        /// <summary>
        /// set data only - no update, without display update
        /// </summary>
        void SetBlockLite(BlockData blockData, int x, int y, int z);

        /// <summary>
        /// Rent status as shown to the player, such as owned, taken or spawn zone.
        /// </summary>
        ChunkRentStatus RentStatus { get; set; }

        /// <summary>
        /// Setting passed to ILivingMapEntity.CanBeAttacked.
        /// </summary>
        byte AttackMobsAllowed { get; }
        bool PermitsPvp { get; }
        float Temperature { get; }
        bool CanPrecipitate { get; }
        /// <summary>
        /// Lock objects used to guard concurrent access to chunk data.
        /// </summary>
        object[] SyncObjects { get; }
        byte[][] Biomes { get; set; }
        bool LightCalculated { get; set; }
        /// <summary>
        /// Height at which the topmost non-empty block sits in column x, z.
        /// </summary>
        short HighestNonEmptyBlockPositionY(int x, int z);
        /// <summary>
        /// True when nothing above the position blocks the sky, used for light and rain.
        /// </summary>
        bool CanBlockSeeTheSky(Vector3i position);
        BlockData GetBlockData(Vector3i pos);
        /// <summary>
        /// Convenience method that returns only the id part of the block data.
        /// </summary>
        int GetBlockId(int x, int y, int z);
    }
}
