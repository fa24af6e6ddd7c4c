/*
 * Chunk-rent window. Init centres it on a chunk and sets the look radius, the player's chunk and
 * rotation, whether SelectedChunks is restored, and the maximum chunks per rent action. The view
 * raises events for renting, for the chunk-list button, for teleporting to a Vector2i chunk, and
 * for clicks on unavailable chunks, which carry their ChunkRentStatus.
 */
using System;
using System.Collections.Generic;
using Planet.Enums.View;
using Planet.Model.Map;
using Planet.Tools.Map;
using Uniject.Interface;

namespace Planet.View.RentChunkView
{
    public interface IRentChunkWindowView : IInteractableView
    {
        event Action ChunkListButtonClicked;
        event Action RentButtonClicked;
        event Action<Vector2i> TeleportToChunk;
        event Action<ChunkRentStatus> UnavailableChunkClicked;

        List<IChunk> SelectedChunks { get; set; }

        void Init(Vector2i centralChunkPosition, int chunkletLookRadius, Vector2i playerChunkPosition, float playerRotation, bool restoreSelectedChunks, int maxChunksPerRentAction);
        void SetChunkRentable(IChunk chunk);
        /// <summary>
        /// The rent price legend takes a long coin amount, and reset defaults to false.
        /// </summary>
        void UpdateRentPriceLegend(long coinsAmount, bool reset = false);
        void SetChunksListButtonActive(bool isActive);
    }
}
