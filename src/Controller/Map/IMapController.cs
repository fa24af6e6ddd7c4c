/*
 * Declares the map contract. Initialize takes the player position, a look radius and optional
 * chunk positions. The map then subscribes, syncs, builds and rebuilds chunks and chunklets, and
 * can be left or destroyed. Loading progress, completed builds, disposed chunks and exceeded chunk
 * counts are reported through events. Separate members handle highlighting the player's rented
 * chunks, with an auto-hide time, an auto-highlight flag and a manual mode. TeleportChunkLoadState
 * ties the IsAllChunksLoaded query to the AllRequestedChunksLoaded event.
 */
using System;
using System.Collections.Generic;
using Planet.Controller.Entity;
using Planet.Enums;
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Tools;
using Planet.Tools.Map;
using protocol;
using Uniject.Interface;

namespace Planet.Controller.Map
{
    public interface IMapController : IReleasable
    {
        event Action<TeleportChunkLoadState> AllRequestedChunksLoaded;
        event Action<IChunk> UpdatedChunkMetadata;
        void Destroy();
        void LeaveMap(bool force = false);
        /// <summary>
        /// pChunkPositions defaults to null, so a call may pass only the position and the radius.
        /// </summary>
        void Initialize(pMapPosition playerPosition, int maxLookRadius, List<pChunkPosition> pChunkPositions = null);
        void PreCalculateBlockPosArray();
        void SetBounds(Bounds2i? bounds);
        void RebuildMapLight();
        event Action InitialBuildChunksCompleted;
        event Action AllPendingChunksReceived;
        event Action<int> ProgressBarValueChanged;
        event Action<Vector3i> ChunkletBuilt;
        event Action<Vector2i> DisposedChunk;
        event Action<bool> RentedChunksInLookRadiusChanged;
        event Action<bool> HighlightPlayerRentedChunksChanged;
        void CheckWhetherAllRequestedChunksLoaded ();
        void SubscribeChunksAfterTeleport();
        /// <summary>
        /// Takes the chunk, a callback for delayed subscription, and whether the teleport goes to a
        /// near chunk.
        /// </summary>
        void SubscribeChunk(Vector2i chunkPosition, Action delayedSubscription, bool isTeleportToNearChunk);
        void RebuildChunklets();
        void RebuildChunkletsForRentWindow(bool show);
        /// <summary>
        /// forceRequestChunks defaults to false.
        /// </summary>
        void SyncChunkPositions(List<pChunkPosition> pChunkPositions, bool forceRequestChunks = false);
        void InitialBuildChunklets();
        void EnableChunkletsRenderer(bool enable);
        void SetLookRadius (int chunkletLookRadius);
        void Rebuild();
        event Action<Vector3i, bool> VisibleStateChanged;
        bool IsAllChunksBuilt();
        event Action MaxChunksCountExceeded;
        void DumpMapStateToReport();

        int TimeAutoHideMyChunks { get; set; }
        bool EnableAutoHighlightMyChunks { get; set; }
        /// <summary>
        /// manualMode defaults to false, separating calls that pass it explicitly from the rest.
        /// </summary>
        void HighlightPlayersRentedChunks(bool enable, bool manualMode = false);
        void CheckWhetherNearbyChunksAreMine();
        void RehighlightPlayersRentedChunks();
        void SetPlayerController(IPlayerController playerController);


        bool SkipSubscriptionChunks { get; set; }
        void CheckWhetherRentedChunksIntoLookRadius();

        void ProcessConnectionLost();
        void SetSpawnZoneHighlightingEnabled(bool enabled);
        void SetRequestChunksAlgorithm(RequestChunksAlgorithm algorithm);

        /// <summary>
        /// Returns the same state type that AllRequestedChunksLoaded carries, so the state can be
        /// queried as well as awaited.
        /// </summary>
        TeleportChunkLoadState IsAllChunksLoaded();


        event Action ChunkletsAroundPlayerBuilt;
        void CheckChunkletsBuiltAroundPlayer();

        void JoinMap(int chunkletLookRadius, long roomId, int modeId);
    }
}
