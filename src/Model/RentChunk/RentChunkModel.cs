/*
 * Holds the rent state for chunks: the rented and bonus lists, plus the most recent rent
 * suggestion and the positions marked as ignored. AddChunkRentSuggestion has to run before
 * IgnoreLastChunkRentSuggestion, because the latter records the position the former stored. The
 * two expiry properties scan RentedChunks again on every read.
 */
using System.Collections.Generic;
using Planet.Model.Map;
using Planet.Tools.Map;

namespace Planet.Model.RentChunk
{
    public class RentChunkModel : IRentChunkModel
    {
        #region IRentChunkModel

        public List<IRentedChunk> RentedChunks { get; private set; }
        public List<Vector2i> BonusChunksPositions { get; private set; }
        public List<Vector2i> IgnoredChunkRentSuggestions { get; private set; }
        public IChunk LastChunkRentSuggestion{ get; private set; }

        /// <summary>
        /// The position is kept apart from the chunk because IgnoreLastChunkRentSuggestion works on
        /// positions, not chunk objects.
        /// </summary>
        public void AddChunkRentSuggestion(IChunk chunk, Vector2i position)
        {
            LastChunkRentSuggestion = chunk;
            _lastChunkRentSuggestionPosition = position;
        }

        public void Reset()
        {
            // The lists are cleared in place rather than replaced, so list references already
            // handed out through the getters stay valid.
            RentedChunks.Clear();
            BonusChunksPositions.Clear();
            IgnoredChunkRentSuggestions.Clear();
            LastChunkRentSuggestion = null;
        }

        public void IgnoreLastChunkRentSuggestion()
        {
            // This Contains check keeps the list free of duplicates when the same suggestion is
            // ignored twice.
            if (!IgnoredChunkRentSuggestions.Contains(_lastChunkRentSuggestionPosition))
            {
                IgnoredChunkRentSuggestions.Add(_lastChunkRentSuggestionPosition);
            }
        }

        /// <summary>
        /// True if any chunk has strictly between zero and one day left. For example, 5 hours left
        /// counts, while zero or less belongs to HasExpiredChunks instead. An empty list gives
        /// false.
        /// </summary>
        public bool HasChunksExpiringSoon
        {
            get
            {
                for (var i = 0; i < RentedChunks.Count; i++)
                {
                    var chunk = RentedChunks[i];
                    if (chunk.TimeLeft > System.TimeSpan.Zero && chunk.TimeLeft < _maxTimeForChunkWillExpireMessage)
                    {
                        return true;
                    }
                }

                return false;
            }
        }
        public bool HasExpiredChunks
        {
            get
            {
                for (var i = 0; i < RentedChunks.Count; i++)
                {
                    var chunk = RentedChunks[i];
                    if (chunk.TimeLeft <= System.TimeSpan.Zero)
                    {
                        return true;
                    }
                }

                return false;
            }
        }
        #endregion

        private Vector2i _lastChunkRentSuggestionPosition;
        /// <summary>
        /// This is the upper bound for HasChunksExpiringSoon. A chunk with exactly one day left is
        /// not counted, because the comparison is strict.
        /// </summary>
        private readonly System.TimeSpan _maxTimeForChunkWillExpireMessage = System.TimeSpan.FromDays(1d);

        public RentChunkModel()
        {
            RentedChunks = new List<IRentedChunk>();
            BonusChunksPositions = new List<Vector2i>();
            IgnoredChunkRentSuggestions = new List<Vector2i>();
        }
    }
}
