namespace Planet.Service.Map
{
    using System;
    using Planet.Tools.Map;
    using protocol;
    using Uniject.Interface;

    /// <summary>
    /// Teleports to spawn, a player, a chunk or a direction; only one teleport runs at a time.
    /// </summary>
    public interface ITeleportService : IReleasable
    {
        #region Events

        event Action<ActionError> TeleportFailed;

        event Action<pMapPosition> TeleportSucceeded;

        /// <summary>
        /// Raised once all chunks needed by the teleport have loaded.
        /// </summary>
        event Action<TeleportChunkLoadState> AllRequestedChunksLoaded;

        /// <summary>
        /// Lock teleport action
        /// </summary>
        bool IsTeleporting { get; }

        #endregion

        #region Methods

        /// <summary>
        /// Teleport to the spawn point
        /// </summary>
        /// <param name="ignoreTimeLimit"></param>
        void TeleportToSpawn(bool ignoreTimeLimit = false);

        /// <summary>
        /// Teleport to the gived player
        /// </summary>
        /// <param name="playerId">Player ID</param>
        /// <param name="ignoreTimeLimit"></param>
        void TeleportToPlayer(long playerId, bool ignoreTimeLimit = false);

        /// <summary>
        /// Passing ignoreTimeLimit as true skips the time limit between teleports.
        /// </summary>
        void TeleportToChunk(Vector2i chunkPos, bool ignoreTimeLimit = false);

        void TeleportToDirection(pDirection direction);

        /// <summary>
        /// Ends the current teleport so that a new one can start.
        /// </summary>
        void FinishTeleport();

        void ForceSubscribe(Action action);

        /// <summary>
        /// Use only for Survival Creative mode for teleporting player to the available chunk location
        /// </summary>
        /// <param name="ignoreTimeLimit"></param>
        void TeleportToNearestRentableChunk(bool ignoreTimeLimit = false);
        #endregion
    }
}
