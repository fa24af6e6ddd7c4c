namespace Planet.Service.Map
{
    using Planet.Tools.Map;
    using protocol;
    using Uniject.Interface;

    /// <summary>
    /// Converts between frame and world coordinates using an offset taken from the spawn chunk.
    /// </summary>
    public interface ICoordinatesOffsetService : IReleasable
    {
        /// <summary>
        /// Initializes the ChunkOffsetService
        /// </summary>
        /// <param name="chunkPosition">The Spawn Pont to calculate the initial world offset</param>
        void Initialize(pChunkPosition chunkPosition);

        /// <summary>
        /// Translates any frame coordinates passed to it
        /// into world coordinates
        /// </summary>
        /// <param name="chunkPosition">Frame coordinates to be translated</param>
        /// <returns>Returns world coordinates that match the frame coordinates</returns>
        pChunkPosition ApplyOffset(pChunkPosition chunkPosition);

        /// <summary>
        /// Translates any world coordinates passed to it
        /// into frame coordinates
        /// </summary>
        /// <param name="chunkPosition">World coordinates to be translated</param>
        /// <returns>Returns frame coordinates that match the world coordinates</returns>
        pChunkPosition RemoveOffset(pChunkPosition chunkPosition);

        /// <summary>
        /// Translates any frame coordinates passed to it
        /// into world coordinates
        /// </summary>
        /// <param name="x">Frame x coordinates to be translated</param>
        /// <param name="z">Frame z coordinates to be translated</param>
        /// <returns>Returns world coordinates that match the frame coordinates</returns>
        Vector2i ApplyOffset(int x, int z);

        /// <summary>
        /// Chunklet overload of the frame-to-world translation.
        /// </summary>
        Vector3i ApplyOffset(Vector3i chunkletPosition);

        /// <summary>
        /// Translates any frame coordinates passed to it
        /// into world coordinates
        /// </summary>
        /// <param name="chunkPosition">Frame coordinates to be translated</param>
        /// <returns>Returns world coordinates that match the frame coordinates</returns>
        Vector2i ApplyOffset(Vector2i chunkPosition);

        /// <summary>
        /// Translates any world coordinates passed to it
        /// into frame coordinates
        /// </summary>
        /// <param name="chunkPosition">World coordinates to be translated</param>
        /// <returns>Returns frame coordinates that match the world coordinates</returns>
        Vector2i RemoveOffset(Vector2i chunkPosition);

        /// <summary>
        /// Chunklet overload of the world-to-frame translation.
        /// </summary>
        Vector3i RemoveOffset(Vector3i chunkletPosition);

        /// <summary>
        /// Uses the offset that was in effect before the last change.
        /// </summary>
        Vector2i RemovePreviousOffset(Vector2i chunkPosition);

        /// <summary>
        /// Resets all offsets
        /// </summary>
        void Reset();
    }
}
