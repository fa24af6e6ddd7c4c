/*
 * Declares a releasable service over rented chunks. UpdateRentedChunks takes a protocol list,
 * lookups go by Vector2i chunk position, and three events report expiry, updates and rent
 * suggestions.
 */
using Planet.Model.RentChunk;
using Planet.Tools.Map;
using System;
using System.Collections.Generic;
using Uniject.Interface;

namespace Planet.Service.RentChunk
{
    public interface IRentChunkService : IReleasable
    {
        event Action<IRentedChunk, bool> ChunkExpiring;

        event Action Updated;

        event Action ChunkRentSuggestion;

        void UpdateRentedChunks(List<protocol.pRentedChunk> rentedChunks);

        IRentChunkModel Model { get; }

        bool IsChunkMineAndNotExpired(Vector2i position);

        IRentedChunk GetRentedChunk(Vector2i chunkPosition);

        void IgnoreLastChunkRentSuggestion();
    }
}
