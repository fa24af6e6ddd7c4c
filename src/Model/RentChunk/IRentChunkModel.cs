/*
 * Describes chunk-rent state. It holds the rented chunks and the positions of bonus chunks. It
 * also holds the positions of ignored rent suggestions, two expiry flags, and the most recent
 * suggested chunk, which IgnoreLastChunkRentSuggestion acts on.
 */
using System.Collections.Generic;
using Planet.Model.Map;
using Planet.Tools.Map;

namespace Planet.Model.RentChunk
{
    public interface IRentChunkModel
    {
        List<IRentedChunk> RentedChunks { get; }
        List<Vector2i> BonusChunksPositions { get; }
        List<Vector2i> IgnoredChunkRentSuggestions { get; }
        bool HasExpiredChunks { get; }
        bool HasChunksExpiringSoon { get; }
        IChunk LastChunkRentSuggestion { get; }

        void AddChunkRentSuggestion(IChunk chunk, Vector2i position);
        void Reset();
        void IgnoreLastChunkRentSuggestion();
    }
}
