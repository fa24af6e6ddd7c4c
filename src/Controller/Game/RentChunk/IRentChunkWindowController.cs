using System;
using System.Collections.Generic;
using Planet.Controller.Shared.Windows.DialogWindow;
using Planet.Enums.View;
using Planet.Model.Map;
using Planet.Tools.Map;
using Uniject.Interface;

namespace Planet.Controller.Game.RentChunk
{
    /// <summary>
    /// Contract for the chunk renting grid window, shown over the map around a central chunk.
    /// </summary>
    public interface IRentChunkWindowController : IInteractableViewController, IViewController, IReleasable
    {
        event Action ChunkListButtonClicked;
        /// <summary>
        /// Carries an int and the list of selected chunk positions for the rent request.
        /// </summary>
        event Action<int, List<Vector2i>> RentChunksClicked;
        /// <summary>
        /// The position argument is in absolute chunk coordinates, not relative to the grid centre.
        /// </summary>
        event Action<RentChunkWindowActionType, Vector2i> Closed; // Vector2i = Clicked chunk position in Absolute coordinates
        event Action<long> GotoStoreSelected;

        /// <param name="playerRotation">Rotation of player present in previous window, required to display preview teleport.</param>
        /// <param name="restoreSelectedChunks">Whenever the selection of chunks should be marked in the grid on first show.</param>
        void Show(Vector2i centralMapChunkPosition, Vector2i playerChunkPosition, float playerRotation, bool restoreSelectedChunks);

        /// <param name="playerRotation">Rotation of player present in previous window, required to display preview teleport.</param>
        /// <param name="selectedChunks">Chunks that should be show as selected on first show</param>
        void Show(Vector2i centralMapChunkPosition, Vector2i playerChunkPosition, float playerRotation, List<IChunk> selectedChunks);

        void UpdateRentPriceLegend();
        /// <summary>
        /// Redraws a single chunk's rentable state without rebuilding the whole grid.
        /// </summary>
        void RefreshChunkRentability(IChunk chunk);
        void ProcessRentChunkSucceededEvent();
        void ShowSlider(List<IChunk> selectedChunks);
    }
}
