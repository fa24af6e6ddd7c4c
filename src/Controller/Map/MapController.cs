/*
 * Keeps a square window of chunks around the player in step with the server and drives the
 * building of their chunklets. Initialize sets up the map and attaches the initial-load handler.
 * The first SetBounds call sends the first chunk subscription, and each arriving chunk lowers
 * _pendingChunksCount. At zero the content handler is swapped for the steady-state one and
 * InitialBuildChunklets queues chunklet builds, whose completions count _pendingChunkletsCount
 * down. After that, each time tick compares the player's position with _lastTransform to rebuild
 * the window, re-evaluate chunklets and update rented-chunk highlighting, whose on/off state,
 * manual flag and one-shot timer are shared by the highlight methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using Planet.Enums;
using Planet.Enums.Thread;
using Planet.Enums.View;
using Planet.Service.ChunkContent;
using Planet.Service.Network;
using Planet.Service.Tools;
using Planet.Tools;
using Planet.Tools.Map;
using Planet.View.Game.SpawnZoneHighlighter;
using UnityEngine;
using protocol;
using Planet.Controller.Entity;
using Planet.Model.Map;
using Uniject.Interface;

namespace Planet.Controller.Map {
	/// <summary>
	/// Counters and flags here are changed both from content-provider callbacks and from tasks
	/// queued on the main thread through the thread controller, so the order in which those tasks
	/// run decides the observed state.
	/// </summary>
	public sealed class MapController : IMapController, IReleasable {
		/// <summary>
		/// Upper bound for the number of subscription rounds sent as separate batches;
		/// SetLookRadius lowers _subscriptionRound to the look distance minus one when that is
		/// smaller.
		/// </summary>
		private const int DefaultSubscriptionRound = 3;

		/// <summary>
		/// Not readonly because Release nulls it after handing it back to the caller.
		/// </summary>
		private Planet.Service.ChunkContent.IChunkContentProvider _chunkContentProvider;
		private readonly IChunkletsController _chunkletsController;
		private readonly Planet.Model.Map.IMap _map;
		private readonly IThreadController _threadController;

		/// <summary>
		/// The two percentages add up to 100: chunk arrival drives the bar up to 70, and chunklet
		/// building then reports up to another 30 after the accumulator is reset.
		/// </summary>
		private const int ChunksLoadingPercent = 70;
		private const int ChunksBuildingPercent = 30;
		/// <summary>
		/// Last progress value already reported; UpdateProgressBar sends only the positive
		/// difference against it, and Initialize and InitialBuildChunklets reset it to zero at the
		/// start of each phase.
		/// </summary>
		private int _progressBarValueAccumulator;

		/// <summary>
		/// Raised by SubscribeChunks by the size of each batch and lowered by one per arriving
		/// chunk; reaching zero ends the initial load or raises AllPendingChunksReceived.
		/// </summary>
		private int _pendingChunksCount;
		/// <summary>
		/// True while the player's rented chunks are highlighted; chunks that arrive then and are
		/// not the player's own or bonus chunks are marked grayscale.
		/// </summary>
		private bool _isGrayscaleChunks;
		/// <summary>
		/// Set while the rent window is shown; BuildChunklet and InitialBuildChunklets then build
		/// chunklets regardless of the look radius.
		/// </summary>
		private bool _shouldBuildChunkletsBeyondLookCircle;

		private Planet.Tools.Map.Vector3i _playerChunkletPosition;
		/// <summary>
		/// Player block position at the last tick that counted as movement; it is only advanced
		/// when IsPlayerTransformChanged returns true, so small moves inside one chunklet
		/// accumulate against it.
		/// </summary>
		private Planet.Tools.Map.Vector3i _lastTransform;
		/// <summary>
		/// Squared chunk distance between the player's chunk and the map centre that a tick must
		/// exceed before calling Rebuild.
		/// </summary>
		private int _chunkRequestTriggerSizeSqr;
		private int _loadDistance;
		private int _lookDistance;
		/// <summary>
		/// Number of subscription rounds batched by RequestChunks before everything left goes out
		/// in one list.
		/// </summary>
		private int _subscriptionRound = DefaultSubscriptionRound;
		/// <summary>
		/// Set to the map size on each request; it is the denominator of the loading progress and
		/// the limit for the subscribed-chunks check.
		/// </summary>
		private int _requestedChunkCount;
		private Planet.Controller.Entity.IPlayerController _playerController;
		/// <summary>
		/// Set by the first SetBounds call; InitialBuildChunklets, Rebuild, SubscribeChunk and
		/// LeaveMap do nothing until then, and Destroy clears it.
		/// </summary>
		private bool _playerMapJoined;
		private readonly Planet.Service.Network.IProcessActionService _processActionService;
		/// <summary>
		/// True only while SubscribeChunk runs, so a Rebuild task that runs in that window returns
		/// without touching subscriptions.
		/// </summary>
		private bool _skipSubscribes;
		/// <summary>
		/// Raised when a new chunk object is created for subscription and lowered by the count of
		/// each unsubscribed list; RequestChunks treats a value above the map size as an error.
		/// </summary>
		private short _subscribedChunksCount;
		/// <summary>
		/// Position of the teleport target chunk; its arrival raises FirstChunkLoaded once, then
		/// this is cleared.
		/// </summary>
		private Planet.Tools.Map.Vector2i? _teleportChunkWaiting;
		/// <summary>
		/// System.Timers.Timer raises Elapsed on a pool thread, so the handler forwards its work to
		/// the main thread.
		/// </summary>
		private readonly Timer _autohideRentedChunksTimer = new Timer();
		/// <summary>
		/// Set when highlighting turns on; CheckWhetherNearbyChunksAreMine then only checks the
		/// adjacent chunks instead of scanning the whole load radius.
		/// </summary>
		private bool _isPlayerNearbyRentedChunks;
		private bool _rentedChunksInLookRadius;
		/// <summary>
		/// Set by a manual enable; while it holds, automatic calls to HighlightPlayersRentedChunks
		/// and the auto-hide timer leave the highlight alone.
		/// </summary>
		private bool _highlightRentedChunksManualMode = false;
		private RequestChunksAlgorithm _currentRequestChunksAlgorithm;
		/// <summary>
		/// Number of chunklet builds queued by InitialBuildChunklets that have not reported back;
		/// decremented per ChunkletBuilt and clamped at zero.
		/// </summary>
		private int _pendingChunkletsCount;

		private readonly ISpawnZoneHighlighter _spawnZoneHighlighter;
		private readonly Planet.Service.Tools.IToolsService _toolsService;

		public MapController(
		#region parameters
			Planet.Service.Network.IProcessActionService processActionService,
			Planet.Model.Map.IMap map,
			IThreadController threadController,
			IChunkletsController chunkletsController,
			Planet.Service.ChunkContent.IChunkContentProvider chunkContentProvider,
			ISpawnZoneHighlighter spawnZoneHighlighter,
			Planet.Service.Tools.IToolsService toolsService
		#endregion
		) {
			_map = map;
			_threadController = threadController;
			_chunkletsController = chunkletsController;
			_processActionService = processActionService;
			_chunkContentProvider = chunkContentProvider;

			_spawnZoneHighlighter = spawnZoneHighlighter;
			_toolsService = toolsService;

			// These handlers and the tick subscription below are removed again in Release.
			_chunkletsController.ChunkletBuilt += ChunkletsControllerOnChunkletBuilt;
			_chunkletsController.VisibleStateChanged += ChunkletsControllerOnVisibleStateChanged;

			toolsService.TimeController.Tick += TimeControllerOnTick;

			// One-shot timer: each start gives a single Elapsed after the interval.
			_autohideRentedChunksTimer.AutoReset = false;
			_autohideRentedChunksTimer.Elapsed += AutohideRentedChunksTimerOnElapsed;
		}

		public event Action<TeleportChunkLoadState> AllRequestedChunksLoaded;
		public event Action<Planet.Tools.Map.Vector3i> ChunkletBuilt;
		public event Action<Planet.Tools.Map.Vector3i, bool> VisibleStateChanged;
		public event Action ChunkletsAroundPlayerBuilt;
		public event Action<Planet.Tools.Map.Vector2i> DisposedChunk;
		public event Action InitialBuildChunksCompleted;
		public event Action AllPendingChunksReceived;
		public event Action MaxChunksCountExceeded;
		public event Action<int> ProgressBarValueChanged;
		public event Action<bool> RentedChunksInLookRadiusChanged;
		public event Action<bool> HighlightPlayerRentedChunksChanged;
		public bool SkipSubscriptionChunks { get; set; }

		/// <summary>
		/// Recomputed on every read from the player's current chunk and _loadDistance, so it
		/// follows the player.
		/// </summary>
		private Planet.Tools.Bounds2i LoadBounds =>
			new Planet.Tools.Bounds2i(_playerController.ChunkPosition, _loadDistance);

		/// <summary>
		/// With the Simple algorithm the trigger is 0, so any move off the centre chunk rebuilds.
		/// Otherwise, for a load distance of 5 the trigger is 4: an offset of (2,1) from the centre
		/// gives 4+1=5 &gt; 4 and rebuilds, while (2,0) does not. SetLookRadius is what recomputes
		/// it, so an algorithm change is applied at the next SetLookRadius call.
		/// </summary>
		private void UpdateChunkRequestTriggerSizeSqr() {
			switch (_currentRequestChunksAlgorithm) {
				case RequestChunksAlgorithm.Simple:
					_chunkRequestTriggerSizeSqr = 0;
					return;
			}
			// Distances outside 2 to 6 fall back to 0, which rebuilds whenever the player leaves
			// the centre chunk.
			switch (_loadDistance) {
				case 2:  _chunkRequestTriggerSizeSqr = 0; break;
				case 3:
				case 4:  _chunkRequestTriggerSizeSqr = 1; break;
				case 5:
				case 6:  _chunkRequestTriggerSizeSqr = 4; break;
				default: _chunkRequestTriggerSizeSqr = 0; break;
			}
		}

		#region Client Settings

		public int TimeAutoHideMyChunks { get; set; }
		public bool EnableAutoHighlightMyChunks { get; set; }

		/// <summary>
		/// Example: a manual enable (true, true) sets the manual flag, after which automatic calls
		/// (manualMode false) return at the first check. The flag is cleared by a manual call with
		/// enable false or by CheckWhetherRentedChunksIntoLookRadius. The changed event is raised
		/// before the fields are updated.
		/// </summary>
		public void HighlightPlayersRentedChunks(bool enable, bool manualMode = false) {
			if (_highlightRentedChunksManualMode && !manualMode) return;

			// The manual flag survives only a manual enable; a manual disable clears it.
			_highlightRentedChunksManualMode = manualMode && enable;

			// Returning when nothing changes keeps the event from repeating and leaves a running
			// auto-hide timer alone.
			if (_isGrayscaleChunks == enable) return;
			OnHighlightPlayerRentedChunksChanged(enable);

			_isGrayscaleChunks = enable;
			_isPlayerNearbyRentedChunks = enable;
			_chunkletsController.HighlightPlayersRentedChunks(enable);
			AutohideRentedChunksTimerStop();
		}

		/// <summary>
		/// Reapplies the highlight to the chunklets controller without raising any event, and only
		/// while highlighting is on.
		/// </summary>
		public void RehighlightPlayersRentedChunks() {
			if (!_isGrayscaleChunks) return;
			_chunkletsController.HighlightPlayersRentedChunks(true);
		}

		/// <summary>
		/// Runs on a timer thread; the hide is queued on the main thread, and in manual mode
		/// nothing is hidden.
		/// </summary>
		private void AutohideRentedChunksTimerOnElapsed(object sender, ElapsedEventArgs e) {
			if (_highlightRentedChunksManualMode) return;

			_threadController.AddTaskToMainThread(() => {
				HighlightPlayersRentedChunks(false);
			}, false, Planet.Enums.Thread.TaskType.Default);
		}

		private void AutohideRentedChunksTimerStart() {
			// int.MaxValue disables auto-hide; a timer that is already running is not restarted,
			// so the countdown is measured from its first start.
			if (_autohideRentedChunksTimer.Enabled || TimeAutoHideMyChunks == int.MaxValue) return;
			// The setting is in seconds and the timer interval in milliseconds, so 30 becomes
			// 30000.
			_autohideRentedChunksTimer.Interval = TimeAutoHideMyChunks * 1000;
			_autohideRentedChunksTimer.Start();
		}

		private void AutohideRentedChunksTimerStop() {
			_autohideRentedChunksTimer.Stop();
		}

		#endregion

		/// <summary>
		/// Checks whether all requested chunks were loaded
		/// and triggers AllRequestedChunksLoaded if so
		/// (Equivalent of Check4ChunksAround but for the whole map,
		/// rather than chunks around one chunk)
		/// </summary>
		public void CheckWhetherAllRequestedChunksLoaded() {
			// Copying the delegate first means the null check and the call use the same handler
			// list; with no subscribers the full-map scan is skipped.
			var allChunksLoadedHandler = AllRequestedChunksLoaded;
			if (allChunksLoadedHandler == null) return;

			var allChunksLoaded = IsAllChunksLoaded();

			// IsAllChunksLoaded only returns AllChunkLoaded or NotAllChunksLoaded, so this fires
			// only when every chunk in the window is ready.
			if (allChunksLoaded != TeleportChunkLoadState.NotAllChunksLoaded) {
				allChunksLoadedHandler(allChunksLoaded);
			}
		}

		public event Action<IChunk> UpdatedChunkMetadata;

		public bool IsAllChunksBuilt() {
			return _chunkletsController.IsAllInitialChunksBuilt;
		}

		/// <summary>
		/// Three cases. If the player stands on an own or bonus chunk, the highlight is kept
		/// (turned on when auto-highlight is enabled) and the timer stops. If the player was just
		/// near such chunks, one still adjacent starts the auto-hide countdown; with none left the
		/// highlight is dropped, or in manual mode only the nearby flag is cleared. Otherwise the
		/// whole load radius is scanned.
		/// </summary>
		public void CheckWhetherNearbyChunksAreMine() {
			var playerChunkPos = _playerController.ChunkPosition;
			var playerChunk = _map.GetChunk(playerChunkPos);

			// The chunk under the player is not null-checked, unlike the neighbours below.
			if (playerChunk.RentStatus == ChunkRentStatus.RentedByCurrentPlayer ||
				playerChunk.RentStatus == ChunkRentStatus.BonusChunk) {
				AutohideRentedChunksTimerStop();
				if (EnableAutoHighlightMyChunks) HighlightPlayersRentedChunks(true);
				RentedChunksInLookRadius = true;
				return;
			}

			// Only the adjacent chunks in AllDirections are checked here, not the full load
			// radius.
			if (_isPlayerNearbyRentedChunks) {
				for (var index = 0; index < Vector2i.AllDirections.Length; index++) {
					var vector2I = Vector2i.AllDirections[index];
					playerChunk = _map.GetChunk(playerChunkPos + vector2I);
					if(playerChunk == null || playerChunk.IsDisposed) continue;
					if (playerChunk.RentStatus == ChunkRentStatus.RentedByCurrentPlayer ||
						playerChunk.RentStatus == ChunkRentStatus.BonusChunk) {
						AutohideRentedChunksTimerStart();
						return;
					}
				}

				if (_highlightRentedChunksManualMode) {
					_isPlayerNearbyRentedChunks = false;
				} else {
					HighlightPlayersRentedChunks(false);	
				}
			} else {
				CheckWhetherRentedChunksIntoLookRadius();
			}

		}

		/// <summary>
		/// Scans the (2d+1)² chunks around the player, for example 49 when d is 3. The first own or
		/// bonus chunk sets the flag and returns without changing the highlight.
		/// </summary>
		public void CheckWhetherRentedChunksIntoLookRadius() {
			for (var x = -_loadDistance; x <= _loadDistance; x++) {
				for (var z = -_loadDistance; z <= _loadDistance; z++) {
					var checkChunkPos = _playerController.ChunkPosition + new Vector2i(x, z);
					var checkRentedChunk = _map.GetChunk(checkChunkPos);
					if(checkRentedChunk == null || checkRentedChunk.IsDisposed) continue;
					if (checkRentedChunk.RentStatus == ChunkRentStatus.RentedByCurrentPlayer ||
						checkRentedChunk.RentStatus == ChunkRentStatus.BonusChunk) {
						RentedChunksInLookRadius = true;
						return;
					}
				}
			}

			// The manual flag is cleared first so the following disable is not blocked by the
			// manual-mode guard.
			_highlightRentedChunksManualMode = false;
			HighlightPlayersRentedChunks(false);	
			RentedChunksInLookRadius = false;
		}

		/// <summary>
		/// Used when the connection drops before the initial build finished and nothing is pending.
		/// The initial-load handler is reattached and the pending count is set to the full map
		/// size, so the whole window must arrive again before InitialBuildChunklets runs.
		/// </summary>
		public void ProcessConnectionLost() {
			SkipSubscriptionChunks = false;
			_chunkletsController.ClearChunksToBuild();
			if (_pendingChunksCount == 0 && !_chunkletsController.IsAllInitialChunksBuilt) {
				_chunkContentProvider.ChunkSet += ChunkProviderOnInitialChunkSet;
				_chunkContentProvider.ChunkSet -= ContentProviderOnChunkSet;
				_pendingChunksCount = _map.Size;
			}
		}

		public void SetSpawnZoneHighlightingEnabled(bool enabled) {
			_spawnZoneHighlighter.IsEnabled = enabled;
		}

		/// <summary>
		/// The event is raised only on a real change, and before the new value is stored.
		/// </summary>
		public bool RentedChunksInLookRadius {
			get { return _rentedChunksInLookRadius; }
			set {
				if (_rentedChunksInLookRadius == value) return;
				OnRentedChunksInLookRadiusChanged(value);
				_rentedChunksInLookRadius = value;
			}
		}

		/// <summary>
		/// Compares chunklet positions against _loadDistance, so the same number serves as a
		/// chunk-count radius and a chunklet-distance radius.
		/// </summary>
		private bool IsInLookRadius(Planet.Tools.Map.Vector3i chunkletPosition) {
			return Planet.Tools.Map.Vector3i.Distance(_playerChunkletPosition, chunkletPosition) <= _loadDistance;
		}

		/// <summary>
		/// Near chunklets are marked NearPlayer and queued for a rebuild only when the map
		/// considers them visible. Far ones are disabled on the main thread, with a disposed check
		/// because the chunk may be released before the task runs.
		/// </summary>
		private void BuildChunklet(Planet.Model.Map.IChunklet chunklet) {
			if (IsInLookRadius(chunklet.Position) || _shouldBuildChunkletsBeyondLookCircle) {
				chunklet.NearPlayer = true;
				if (_map.IsVisibleChunklet(chunklet))
					chunklet.SetDirty();
			} else {
				// Runs later on the main thread, so the chunklet is re-checked for disposal inside
				// the task.
				_threadController.AddTaskToMainThread(() => {
					if (chunklet.IsDisposed) return;
					chunklet.NearPlayer = false;
					chunklet.Disable();
				}, false, Planet.Enums.Thread.TaskType.Default);
			}
		}
		
		/// <summary>
		/// Touches only chunklets outside the look radius, which the normal path would leave
		/// disabled. Showing builds those that have a block on the height map, and hiding disables
		/// them again.
		/// </summary>
		private void BuildChunkletForRentWindow(Planet.Model.Map.IChunklet chunklet, bool show) {
			if(show) {
				if (!chunklet.HasBlockOnHeightMap || IsInLookRadius(chunklet.Position)) return;
				chunklet.NearPlayer = true;
				chunklet.SetDirty();
			} else {
				if (IsInLookRadius(chunklet.Position)) return;
				_threadController.AddTaskToMainThread(() => {
					if (chunklet.IsDisposed) return;
					chunklet.NearPlayer = false;
					chunklet.Disable();
				}, false, Planet.Enums.Thread.TaskType.Default);
			}
		}

		/// <summary>
		/// Builds the player's layer first, then layers alternately above and below. The bound is
		/// the larger of the distances to the top and bottom, so both ends are reached. For
		/// example, if MaxChunkletY were 8 with the player on layer 2, the bound is max(5, 2) = 5
		/// and the order is 2, 3, 1, 4, 0, 5, 6, 7.
		/// </summary>
		private void BuildChunklets(Planet.Model.Map.IChunk chunk) {
			_playerChunkletPosition = Planet.Model.Map.Chunklet.ToChunkletPosition(_playerController.Position3I);
			var chunklets = chunk.Chunklets;
			if (chunklets == null) return;

			BuildChunklet(chunklets[_playerChunkletPosition.Y]);
			for (int i = Math.Max(Planet.Model.Map.Map.MaxChunkletY - _playerChunkletPosition.Y - 1,
					_playerChunkletPosition.Y), j = 1; j <= i; j++) {
				if (_playerChunkletPosition.Y + j < Planet.Model.Map.Map.MaxChunkletY)
					BuildChunklet(chunklets[_playerChunkletPosition.Y + j]);
				if (_playerChunkletPosition.Y - j >= 0)
					BuildChunklet(chunklets[_playerChunkletPosition.Y - j]);
			}
		}

		/// <summary>
		/// Returns NotSurrounded at the first real neighbour that is not ready. Stub neighbours do
		/// not block and only switch the result to SurroundedWithStubs, so all-ready real
		/// neighbours give Surrounded.
		/// </summary>
		private CheckChunksAroundResult Check4ChunksAround(Planet.Tools.Map.Vector2i checkCoords) {
			var containStubChunks = false;
			for (var i = 0; i < Planet.Tools.Map.Vector2i.Directions.Length; i++) {
				var vector2I = checkCoords + Planet.Tools.Map.Vector2i.Directions[i];
				var chunk = _map.GetChunk(vector2I);
				if (!chunk.IsStub) {
					if (!chunk.IsReady) return CheckChunksAroundResult.NotSurrounded;
				} else
					containStubChunks = true;
			}

			return containStubChunks ? CheckChunksAroundResult.SurroundedWithStubs : CheckChunksAroundResult.Surrounded;
		}

		/// <summary>
		/// Every built chunklet is forwarded and re-checks the area around the player. The initial
		/// build completes once the pending count reaches zero after the map was joined, and only
		/// once because the controller flag is then set.
		/// </summary>
		private void ChunkletsControllerOnChunkletBuilt(Vector3i position) {
			OnChunkletBuilt(position);
			
			CheckChunkletsBuiltAroundPlayer();
			_pendingChunkletsCount = Math.Max(0, _pendingChunkletsCount - 1);
			// The flag set here also stops further completions from raising
			// InitialBuildChunklesCompleted again.
			if (_pendingChunkletsCount == 0 && !_chunkletsController.IsAllInitialChunksBuilt && _playerMapJoined) {
				_chunkletsController.IsAllInitialChunksBuilt = true;
				OnInitialBuildChunksCompleted();
			}
		}

		/// <summary>
		/// Looks at the 3×3 chunks around the player and the layers from one below to one above the
		/// player's, clamped to the column. Any stub or disposed chunk, any near visible unbuilt
		/// chunklet, or an unbuilt chunklet at the player's own position returns without raising
		/// the event. The check runs after every chunklet build, so it can fire more than once.
		/// </summary>
		public void CheckChunkletsBuiltAroundPlayer() {
			var chunkletsAroundPlayerBuiltHandler = ChunkletsAroundPlayerBuilt;
			if(chunkletsAroundPlayerBuiltHandler == null)return;
			
			int minYPos = Math.Max(_playerChunkletPosition.Y - 1, 0);
			int maxYPos = Math.Min(_playerChunkletPosition.Y + 1, Planet.Model.Map.Map.MaxChunkletY - 1);
			
			for (int offsetX = _playerController.ChunkPosition.X - 1; offsetX <= _playerController.ChunkPosition.X + 1; offsetX++) {
				for (int offsetZ = _playerController.ChunkPosition.Z - 1;
					offsetZ <= _playerController.ChunkPosition.Z + 1; offsetZ++) {
						Vector2i chunkPos = new Vector2i(offsetX, offsetZ);
						IChunk chunk = _map.GetChunk(chunkPos);
						// A stub or disposed chunk anywhere in the 3×3 block ends the check for
						// the whole block, not just that column.
						if (chunk.IsStub) return;
						if (chunk.IsDisposed) return;
						for (int y = minYPos; y <= maxYPos; y++) {
							IChunklet chunklet = chunk.Chunklets[y];
							if (chunklet.NearPlayer && chunklet.IsVisible && _map.IsVisibleChunklet(chunklet) && !chunklet.IsBuilt ||
								Chunklet.ToChunkletPosition(_playerController.Position3I) == chunklet.Position && !chunklet.IsBuilt) {
								return;
							}
						}
				}
			}
			
			chunkletsAroundPlayerBuiltHandler();
		}

		private void ChunkletsControllerOnVisibleStateChanged(Vector3i position, bool isShown) {
			var action = VisibleStateChanged;
			if (action != null) action(position, isShown);
		}

		/// <summary>
		/// Queues a Dispose task on the main thread for every chunklet, followed by one for the
		/// chunk, which also raises DisposedChunk. Each task re-checks the chunk because its state
		/// can change between queueing and running.
		/// </summary>
		private void DisposeChunk(IChunk chunk) {
			if (chunk.IsDisposed || chunk.IsStub) return;

			for (int i = 0; i < chunk.Chunklets.Length; i++) {
				// A per-iteration copy is needed because a for-loop variable is shared by all
				// lambdas created in the loop.
				var ind = i;
				_threadController.AddTaskToMainThread(() => {
					if (chunk.IsDisposed || chunk.IsStub) return;
					chunk.Chunklets[ind].Dispose();
				}, true, Planet.Enums.Thread.TaskType.Dispose);
			}
			_threadController.AddTaskToMainThread(() => {
				if (chunk.IsDisposed || chunk.IsStub) return;
				chunk.Dispose();
				OnDisposedChunk(chunk.Position);
			}, true, Planet.Enums.Thread.TaskType.Dispose);
		}

		/// <summary>
		/// First gets chunks whose real neighbours are all ready, and Second those that also border
		/// stubs. Candidates are the given chunk and each of its Directions neighbours, so one
		/// arrival can finish the neighbourhood of the chunks around it. Neighbours that are stubs
		/// or have no chunklets are skipped; the centre chunk is not checked for that.
		/// </summary>
		private Planet.Tools.Couple<List<IChunk>, List<IChunk>> GetNeighborChunks(
			Planet.Tools.Map.Vector2i pos) {
			var result = new Planet.Tools.Couple<List<IChunk>, List<IChunk>>(new List<IChunk>(), new List<IChunk>());

			switch (Check4ChunksAround(pos)) {
				case CheckChunksAroundResult.Surrounded:
					result.First.Add(_map.GetChunk(pos));
					break;
				case CheckChunksAroundResult.SurroundedWithStubs:
					result.Second.Add(_map.GetChunk(pos));
					break;
			}

			for (int i = 0; i < Planet.Tools.Map.Vector2i.Directions.Length; i++) {
				Planet.Tools.Map.Vector2i vector2I = pos + Planet.Tools.Map.Vector2i.Directions[i];
				var chunk = _map.GetChunk(vector2I);
				if (chunk.IsStub || chunk.Chunklets == null) continue;

				switch (Check4ChunksAround(vector2I)) {
					case CheckChunksAroundResult.Surrounded:
						result.First.Add(chunk);
						break;
					case CheckChunksAroundResult.SurroundedWithStubs:
						result.Second.Add(chunk);
						break;
				}
			}

			return result;
		}

		/// <summary>
		/// Walks the whole window, skipping positions the map rejects, and stops at the first chunk
		/// that is not ready.
		/// </summary>
		public TeleportChunkLoadState IsAllChunksLoaded() {
			for (var x = _map.MinChunk.X; x <= _map.MaxChunk.X; x++) {
				for (var z = _map.MinChunk.Z; z <= _map.MaxChunk.Z; z++) {
					var chunkPosition = new Planet.Tools.Map.Vector2i(x, z);
					if (!_map.IsCorrectChunkPosition(chunkPosition))
						continue;
					var chunk = _map.GetChunk(chunkPosition);
					if (!chunk.IsReady)
						return TeleportChunkLoadState.NotAllChunksLoaded;
				}
			}

			return TeleportChunkLoadState.AllChunkLoaded;
		}
		
		/// <summary>
		/// Both the block position and the chunklet must differ, so moving inside one chunklet does
		/// not count as a change.
		/// </summary>
		private bool IsPlayerTransformChanged(Planet.Tools.Map.Vector3i previousPlayerPosition3I) {
			return previousPlayerPosition3I != _playerController.Position3I &&
				   Planet.Model.Map.Chunklet.ToChunkletPosition(previousPlayerPosition3I) !=
				   Planet.Model.Map.Chunklet.ToChunkletPosition(_playerController.Position3I);
		}

		private void OnAllRequestedChunksLoaded(TeleportChunkLoadState teleportChunkLoadState) {
			var eventHandler = AllRequestedChunksLoaded;
			if (eventHandler != null) eventHandler(teleportChunkLoadState);
		}

		/// <summary>
		/// Steady-state handler used after the initial load. It stores the chunk and reports its
		/// metadata, settles teleport or full-load notifications, and rebuilds chunklets of this
		/// chunk and its neighbours whose surroundings just became complete. It then applies
		/// grayscale and counts down the pending chunks.
		/// </summary>
		private void ContentProviderOnChunkSet(Planet.Model.Map.IChunk chunk) {
			SetChunk(chunk);

			OnUpdatedChunkMetadata(chunk);

			// The teleport target's arrival is reported as FirstChunkLoaded and cleared; every
			// other arrival triggers the full-map check instead.
			if (_teleportChunkWaiting != null && chunk.Position.Equals(_teleportChunkWaiting)) {
				OnAllRequestedChunksLoaded(TeleportChunkLoadState.FirstChunkLoaded);
				_teleportChunkWaiting = null;
			} else {
				CheckWhetherAllRequestedChunksLoaded();
			}

			var neighborChunks = GetNeighborChunks(chunk.Position);

			// Refreshed once here because BuildChunklet and CheckForChunkletBuild below read it
			// for every neighbour.
			_playerChunkletPosition = Planet.Model.Map.Chunklet.ToChunkletPosition(_playerController.Position3I);
			for (int i = 0; i < neighborChunks.Second.Count; i++)
				BuildChunklets(neighborChunks.Second[i]);

			// Chunks with fully ready neighbours get their player layer built and their other
			// layers either built, if their mesh is empty, or marked dirty, using the same outward
			// order as BuildChunklets.
			for (var i = 0; i < neighborChunks.First.Count; i++) {
				var neigborChunk = neighborChunks.First[i];
				var chunklets = neigborChunk.Chunklets;
				BuildChunklet(chunklets[_playerChunkletPosition.Y]);
				for (int j = Math.Max(Planet.Model.Map.Map.MaxChunkletY - _playerChunkletPosition.Y - 1,
						_playerChunkletPosition.Y), k = 1; k <= j; k++) {
					if (_playerChunkletPosition.Y + k < Planet.Model.Map.Map.MaxChunkletY)
						CheckForChunkletBuild(chunklets[_playerChunkletPosition.Y + k]);
					if (_playerChunkletPosition.Y - k >= 0)
						CheckForChunkletBuild(chunklets[_playerChunkletPosition.Y - k]);
				}
			}

			// While highlighting is on, a newly arrived chunk that is not the player's own or
			// bonus chunk joins the grayscale set.
			if (_isGrayscaleChunks && chunk.RentStatus != ChunkRentStatus.RentedByCurrentPlayer &&
				chunk.RentStatus != ChunkRentStatus.BonusChunk)
				chunk.IsGrayscale = true;

			// Reaching zero means the current subscription batches have all arrived, so the spawn
			// zone overlay is refreshed before the event is raised.
			_pendingChunksCount--;
			if (_pendingChunksCount == 0) {
				UpdateSpawnZoneHighlighter();
				OnAllPendingChunksReceived();
			} else {
				SLogger.Log(SLogger.LogComponents.Map, () => "_pendingChunksCount: " + _pendingChunksCount);
			}
		}

		/// <summary>
		/// A chunklet with an empty mesh goes through the radius logic; one that already has a mesh
		/// is only marked dirty so it refreshes against its new neighbours.
		/// </summary>
		private void CheckForChunkletBuild(Planet.Model.Map.IChunklet chunklet) {
			if (chunklet.IsMeshEmpty) {
				BuildChunklet(chunklet);
			} else {
				chunklet.SetDirty();
			}
		}

		private void OnDisposedChunk(Planet.Tools.Map.Vector2i chunkPosition) {
			var action = DisposedChunk;
			if (action != null) action(chunkPosition);
		}

		private void OnInitialBuildChunksCompleted() {
			var action = InitialBuildChunksCompleted;
			if (action != null) action();
		}

		private void OnChunkletBuilt(Vector3i position) {
			var action = ChunkletBuilt;
			if (action != null) action(position);
		}

		/// <summary>
		/// Initial-load handler: counts down, stores the chunk and queues a progress update.
		/// Example: with 49 requested and 12 still pending, the bar targets 37/49 of 70, which
		/// truncates to 52. When the last chunk arrives, the handlers are swapped, chunklets are
		/// built, rent highlighting is settled on the main thread and the spawn overlay is updated.
		/// </summary>
		private void ChunkProviderOnInitialChunkSet(Planet.Model.Map.IChunk chunk) {
			_pendingChunksCount--;
			SetChunk(chunk);
			OnUpdatedChunkMetadata(chunk);
			_threadController.AddTaskToMainThread(() => {
				// The lambda reads the fields when it runs on the main thread, not when it is
				// queued.
				UpdateProgressBar(_requestedChunkCount - _pendingChunksCount, _requestedChunkCount,
					ChunksLoadingPercent);
			}, false, Planet.Enums.Thread.TaskType.Default);
			SLogger.Log(SLogger.LogComponents.Network,
				() => "Initial set chunk: " + chunk.Position + " count leaves: " + _pendingChunksCount);
			if (_pendingChunksCount != 0) return;

			// Later arrivals go through ContentProviderOnChunkSet, which builds neighbours as
			// chunks complete.
			_chunkContentProvider.ChunkSet -= ChunkProviderOnInitialChunkSet;
			_chunkContentProvider.ChunkSet += ContentProviderOnChunkSet;

			InitialBuildChunklets();
			
			_threadController.AddTaskToMainThread(() => {
				// Reuses the captured parameter to hold the chunk under the player at the time the
				// task runs.
				chunk = _map.GetChunk(_playerController.ChunkPosition);
				CheckWhetherRentedChunksIntoLookRadius();
				if (chunk.RentStatus == ChunkRentStatus.RentedByCurrentPlayer ||
					chunk.RentStatus == ChunkRentStatus.BonusChunk) {
					if (EnableAutoHighlightMyChunks) HighlightPlayersRentedChunks(true);
				}
			}, false, Planet.Enums.Thread.TaskType.Default);

			UpdateSpawnZoneHighlighter();
		}

		private void OnProgressBarValueChanged(int diff) {
			if (ProgressBarValueChanged != null) ProgressBarValueChanged(diff);
		}

		private void OnRentedChunksInLookRadiusChanged(bool existRented) {
			var rentedChunksChanged = RentedChunksInLookRadiusChanged;
			if (rentedChunksChanged != null) rentedChunksChanged(existRented);
		}

		/// <summary>
		/// Copies spawn, rentable, renter and remaining rent time from the server event into the
		/// chunk. Metadata for a disposed chunk is ignored.
		/// </summary>
		private void ChunkMetadataContentProviderOnChunkMetadataUpdated(Planet.Tools.Map.Vector2i chunkPos,
			pChunkDataEvent chunkData) {
			var chunk = _map.GetChunk(chunkPos);
			if (chunk.IsDisposed) return;
			chunk.IsSpawnChunk = chunkData.is_spawn;
			chunk.IsRentable = chunkData.is_rentable;
			chunk.RenterId = chunkData.renter_id;
			chunk.RentLeftTime = chunkData.rent_time_left;
			OnUpdatedChunkMetadata(chunk);
		}

		/// <summary>
		/// Walks rings outward from the map centre: ring s adds 8s positions, 2s on each side, so
		/// ring 1 adds 8 and ring 2 adds 16. Positions the map accepts become new chunk objects,
		/// or, when allChunks is true, existing chunks are re-requested. Exceeding the map size
		/// aborts with a report; otherwise the list is sent in batches.
		/// </summary>
		private void RequestChunks(bool allChunks = false) {
			if (SkipSubscriptionChunks) return;

			var loadChunks = new List<Vector2i>();
			var cCoords = _map.CentralChunk;

			_requestedChunkCount = _map.Size;
			PrepareChunkForLoading(allChunks, cCoords, loadChunks);

			// Together with the centre this visits (2L+1)² positions for look distance L, for
			// example 49 for L = 3.
			for (var step = 1; step <= _lookDistance; step++) {
				for (var i = -step; i < step; i++) {
					PrepareChunkForLoading(allChunks, cCoords + new Vector2i(-step, i), loadChunks);
					PrepareChunkForLoading(allChunks, cCoords + new Vector2i(step, -i), loadChunks);
					PrepareChunkForLoading(allChunks, cCoords + new Vector2i(-i, -step), loadChunks);
					PrepareChunkForLoading(allChunks, cCoords + new Vector2i(i, step), loadChunks);
				}
			}

			// More created chunk objects than the window can hold means the counts have drifted.
			// The state is logged and reported, the event is raised on the main thread and nothing
			// is subscribed.
			if (_subscribedChunksCount > _requestedChunkCount) {
				var reason =
					$"max chunks count exceeded: {_subscribedChunksCount} > {_requestedChunkCount}";
				SLogger.LogError(reason);
				SLogger.LogError("Chunks bounds: " + _map.Chunks);
				SLogger.LogError("Subscribe chunks list: " + string.Join(",", loadChunks.Select(v => v.ToString()).ToArray()));
				DumpMapStateToReport();
				_threadController.AddTaskToMainThread(() => {
					ProblemReportSender.SendReportAProblem(reason);
					OnMaxChunksCountExceeded();
				}, true, Planet.Enums.Thread.TaskType.Critical);
				return;
			}

			if (loadChunks.Count == 0) {
				CheckWhetherAllRequestedChunksLoaded();
			} else {
				// Subscribe chunks in a such order: first subscribe chunk under the player, then by _subscriptionRound rings around
				if (loadChunks[0] == _playerController.ChunkPosition) {
					// The first entry is the centre chunk; it is sent alone only when it is also
					// the player's chunk.
					SubscribeChunks(new List<Vector2i> {loadChunks[0]});
					loadChunks.RemoveAt(0);
				}

				// Vector2.Angle gives 0 to 180 degrees against the body direction, so sorting by
				// it puts chunks straight ahead first.
				var playerLookDirection = new Vector2(_playerController.BodyDirection.x, _playerController.BodyDirection.z);
				var bufferForPartialSorting = new List<Vector2i>(_subscriptionRound * 8);
				var round = 1;
				// Starts as every remaining chunk sorted by angle; batched chunks are removed from
				// it, and whatever is left goes out as the final batch.
				var remainingChunksToSubscribe = loadChunks
					.OrderBy(chunk => Mathf.Abs(Vector2.Angle((Vector2)(chunk - _playerController.ChunkPosition), playerLookDirection)))
					.ToList();
				// Takes chunks in ring order into batches of 8, 16 and so on. Each full batch is
				// sent sorted by angle. Example: look distance 3 gives _subscriptionRound 2, so
				// one batch of 8 is sent and the other 40 go in the final list.
				foreach (var chunk in loadChunks) {
					// With _subscriptionRound at 1 or below no batch is formed and everything goes
					// out in the final angle-sorted list.
					if (round >= _subscriptionRound) break;

					var capacity = 8 * round;
					if (bufferForPartialSorting.Count < 1 * capacity) {
						bufferForPartialSorting.Add(chunk);
						remainingChunksToSubscribe.Remove(chunk);

						if (bufferForPartialSorting.Count == 1 * capacity || remainingChunksToSubscribe.Count == 0) {
							SubscribeChunks(bufferForPartialSorting
								.OrderBy(v => Mathf.Abs(Vector2.Angle((Vector2)(v - _playerController.ChunkPosition), playerLookDirection)))
								.ToList());
							bufferForPartialSorting.Clear();
							round++;
						}
					}
				}

				if (remainingChunksToSubscribe.Count > 0) {
					SubscribeChunks(remainingChunksToSubscribe);
				}
			}
		}

		/// <summary>
		/// Positions outside the map are skipped. A missing chunk is created, stored and counted as
		/// subscribed; an existing chunk is only re-added when allChunks is true.
		/// </summary>
		private void PrepareChunkForLoading(bool allChunks, Planet.Tools.Map.Vector2i position,
			List<Vector2i> loadChunks) {
			if (!_map.IsCorrectChunkPosition(position)) return;

			var chunk = _map.Chunks.Get(position);
			if (chunk == null) {
				chunk = _chunkContentProvider.Create(position);
				_map.SetChunk(chunk);
				_subscribedChunksCount++;
			} else if (!allChunks) {
				return;
			}

			chunk.IsReady = false; // to make chunk.IsReady return false during content loading
			loadChunks.Add(position);
		}

		/// <summary>
		/// Every batch raises the pending count, even an empty one, but only a non-empty batch
		/// reaches the server; the list is kept for DumpMapStateToReport.
		/// </summary>
		private void SubscribeChunks(List<Vector2i> loadChunks) {
			_pendingChunksCount += loadChunks.Count;

			if (loadChunks.Count > 0) {
				_processActionService.SubscribeChunksAction(loadChunks);
			}

			_lastSubscribingChunks = loadChunks;
		}

		private void OnMaxChunksCountExceeded() {
			if (MaxChunksCountExceeded != null) MaxChunksCountExceeded();
		}

		/// <summary>
		/// Runs as a critical main-thread task, so the flag and counter are cleared only when that
		/// task executes.
		/// </summary>
		private void Reset() {
			_threadController.AddTask(() => {
				_chunkletsController.IsAllInitialChunksBuilt = false;
				_subscribedChunksCount = 0;
			}, Planet.Enums.Thread.Priority.MainThread, Planet.Enums.Thread.TaskType.Critical, false);
		}

		private void DisposeChunks(List<Planet.Tools.Map.Vector2i> chunksToDispose) {
			for (var i = 0; i < chunksToDispose.Count; i++) {
				var cp = chunksToDispose[i];
				var chunk = _map.GetChunk(cp);
				DisposeChunk(chunk);
			}
		}

		/// <summary>
		/// Disposes chunks that fall outside the new bounds before resizing, and returns their
		/// positions so callers can unsubscribe the same set.
		/// </summary>
		private List<Planet.Tools.Map.Vector2i> Resize(Planet.Tools.Bounds2i loadBounds) {
			var oldChunks = _map.GetOldChunks(loadBounds);
			DisposeChunks(oldChunks);
			_map.Resize(loadBounds);
			UpdateSpawnZoneHighlighter();
			return oldChunks;
		}

		/// <summary>
		/// Marking the chunk ready here undoes the false set in PrepareChunkForLoading and lets
		/// neighbour and full-map checks count it.
		/// </summary>
		private void SetChunk(Planet.Model.Map.IChunk chunk) {
			_map.SetChunk(chunk);
			chunk.IsReady = true;
		}

		/// <summary>
		/// Does nothing while the highlighter is disabled. Otherwise it shows the spawn zone if the
		/// map holds spawn chunks, or hides an overlay that is still displayed; both run on the
		/// main thread.
		/// </summary>
		private void UpdateSpawnZoneHighlighter() {
			if (!_spawnZoneHighlighter.IsEnabled) {
				return;
			}
			if (_map.HasSpawnChunks) {
				SLogger.Log(SLogger.LogComponents.Map, () => "MapController - UpdateSpawnZoneHighlighter()");
				_threadController.AddTaskToMainThread(() => {
					_spawnZoneHighlighter.UpdateAndShow(_map);
				}, false, Planet.Enums.Thread.TaskType.Default);
			} else if (_spawnZoneHighlighter.IsDisplayed) {
				_threadController.AddTaskToMainThread(() => { _spawnZoneHighlighter.Hide(); }, false, Planet.Enums.Thread.TaskType.Default);
			}
		}

		/// <summary>
		/// The counter is lowered even for an empty list, while the server is only called when
		/// there is something to drop.
		/// </summary>
		private void UnsubscribeOldChunks(List<Planet.Tools.Map.Vector2i> oldChunks, bool removeOffset = true) {
			_subscribedChunksCount -= (short) oldChunks.Count;

			if (oldChunks.Count > 0) {
				_processActionService.UnsubscribeChunksAction(oldChunks, removeOffset);
			}

			_lastUnsubscribingChunks = oldChunks;
		}

		/// <summary>
		/// Runs every time tick once a player is set and enabled, and only acts after a
		/// chunklet-level move. It can rebuild the window, re-check rented chunks on a chunk
		/// change, rebuild chunklets on a chunklet change and update LOD.
		/// </summary>
		private void TimeControllerOnTick() {
			if (_playerController == null || !_playerController.Enabled)
				return;

			if (IsPlayerTransformChanged(_lastTransform)) {
				var lastPlayerPosition3I = _playerController.Position3I;
				_playerChunkletPosition = Planet.Model.Map.Chunklet.ToChunkletPosition(_playerController.Position3I);
				// Example: a window from (0,0) to (10,10) has its centre at (5,5); a player in
				// chunk (7,6) gives squared distance 4+1 = 5, which rebuilds when the trigger is
				// 4. A respawn always rebuilds.
				var centerOfMap = (_map.MinChunk + _map.MaxChunk) / 2;
				var playerChunkDistanceSqr = (centerOfMap - _playerController.ChunkPosition).SqrMagnitude;
				if (playerChunkDistanceSqr > _chunkRequestTriggerSizeSqr || _playerController.Respawning) {
					Rebuild();
				}

				// Rent highlighting only needs re-checking when the player enters a different
				// chunk.
				if (Planet.Model.Map.Chunk.ToChunkPosition(_lastTransform) != _playerController.ChunkPosition) {
					CheckWhetherNearbyChunksAreMine();
				}

				var lastPlayerChunkletPosition = Planet.Model.Map.Chunklet.ToChunkletPosition(_lastTransform);
				// Any change of chunklet, on any axis, can move chunklets into or out of the look
				// radius, so every live chunk is re-evaluated.
				if (lastPlayerChunkletPosition.DistanceSquared(_playerChunkletPosition) != 0) {
					for (var x = _map.MinChunk.X; x <= _map.MaxChunk.X; x++) {
						for (var z = _map.MinChunk.Z; z <= _map.MaxChunk.Z; z++) {
							var chunkPosition = new Planet.Tools.Map.Vector2i(x, z);
							var chunk = _map.GetChunk(chunkPosition);
							if (chunk.IsStub || chunk.IsDisposed) continue;
							BuildChunklets(chunk);
						}
					}
				}

				_chunkletsController.UpdateLOD(_playerChunkletPosition);
				// Stored only here, after a counted move.
				_lastTransform = lastPlayerPosition3I;
			}
		}

		private void OnHighlightPlayerRentedChunksChanged(bool highlighted) {
			var eventHandler = HighlightPlayerRentedChunksChanged;
			if (eventHandler != null) eventHandler(highlighted);
		}

		private void OnUpdatedChunkMetadata(Planet.Model.Map.IChunk chunk) {
			var disposeHandler = UpdatedChunkMetadata;
			if (disposeHandler != null) disposeHandler(chunk);
		}

		/// <summary>
		/// Unhooks content events, destroys the chunklets controller and queues disposal of every
		/// chunk in the grid. Errors are logged rather than thrown, and the finally block always
		/// queues the reset, marks the map as left and clears pending mesh and block tasks.
		/// </summary>
		public void Destroy() {
			try {
				_chunkContentProvider.ChunkSet -= ContentProviderOnChunkSet;
				_chunkContentProvider.ChunkSet -= ChunkProviderOnInitialChunkSet;
				_chunkContentProvider.ChunkMetadataUpdated -= ChunkMetadataContentProviderOnChunkMetadataUpdated;
				_chunkletsController.Destroy();
				if (_map.Chunks == null) return;
				for (int x = 0; x < _map.Chunks.GridArray.Length; x++) {
					for (int z = 0; z < _map.Chunks.GridArray[x].Length; z++) {
						var chunk = _map.Chunks.GridArray[x][z];
						if (chunk != null)
							DisposeChunk(chunk);
					}
				}
			} catch (Exception exception) {
				SLogger.LogException(exception);
			} finally {
				// Reset is queued, so the subscribed counter and initial-build flag are cleared
				// when that main-thread task runs.
				Reset();
				_playerMapJoined = false;
				_threadController.Clear(Planet.Enums.Thread.TaskType.MeshBuilding | Planet.Enums.Thread.TaskType.BlockActivity);
			}
		}

		public void EnableChunkletsRenderer(bool enable) {
			_chunkletsController.EnableChunkletsRenderer(enable);
			if (enable && _map.HasSpawnChunks) {
				_spawnZoneHighlighter.Show();
			} else {
				_spawnZoneHighlighter.Hide();
			}
		}

		/// <summary>
		/// On the main thread, reports all chunks loaded and lists chunk positions in rings around
		/// the player's chunk. Every chunklet in range is enabled, counted and queued for building.
		/// A progress task per chunk advances the building part of the bar.
		/// </summary>
		public void InitialBuildChunklets() {
			if (!_playerMapJoined) return;
			_threadController.AddTaskToMainThread(() => {
				OnAllRequestedChunksLoaded(TeleportChunkLoadState.AllChunkLoaded);
				var camChunkPos =
					Planet.Model.Map.Chunk.ToChunkPosition(_playerController.Position3I);
				var iterationCount = _loadDistance;
				// Rings are centred on the player's chunk, which can differ from the map centre
				// used by RequestChunks.
				var chunksPosList = new List<Planet.Tools.Map.Vector2i>() { camChunkPos };
				for (int step = 1; step <= iterationCount; step++) {
					for (int i = -step; i < step; i++) {
						chunksPosList.Add(camChunkPos + new Planet.Tools.Map.Vector2i(-step, i));
						chunksPosList.Add(camChunkPos + new Planet.Tools.Map.Vector2i(step, -i));
						chunksPosList.Add(camChunkPos + new Planet.Tools.Map.Vector2i(-i, -step));
						chunksPosList.Add(camChunkPos + new Planet.Tools.Map.Vector2i(i, step));
					}
				}

				// The index below only picks a priority: with 3 worker threads the divisor is 4,
				// so every fourth chunklet in list order is queued as Critical and the rest as
				// Normal.
				var meshBuildThreadCount = _threadController.WorkerThreads + 1;
				_progressBarValueAccumulator = 0;

				for (int i = 0; i < chunksPosList.Count; i++) {
					var chunk = _map.GetChunk(chunksPosList[i]);
					if (chunk.IsStub || chunk.IsDisposed) continue;

					for (int j = 0; j < Planet.Model.Map.Map.MaxChunkletY; j++) {
						var chunklet = chunk.Chunklets[j];

						if (!IsInLookRadius(chunklet.Position) && !_shouldBuildChunkletsBeyondLookCircle)
							continue;

						chunklet.Enable();

						int threadIndex = (i * Planet.Model.Map.Map.MaxChunkletY + j) % meshBuildThreadCount;
						// Counted before the build is queued so the matching ChunkletBuilt
						// decrement has something to take away.
						_pendingChunkletsCount++;

						System.Action buildChunkletAction = () => {
							chunklet.IsBuilding = true;
							_chunkletsController.BuildChunklet(chunklet);
						};

						// Lines of chunklets will be distributed across threads evenly
						_threadController.AddTask(buildChunkletAction,
							threadIndex == 0 ? Planet.Enums.Thread.Priority.Critical : Planet.Enums.Thread.Priority.Normal,
							Planet.Enums.Thread.TaskType.BuildChunklet);
					}

					//update progress bar value
					var tmpIndex = i; // i should be saved to temporary variable for closure
					// Progress reaches index Count−1 at most, so this phase reports just under the
					// full 30.
					_threadController.AddTask(() => {
						UpdateProgressBar(tmpIndex, chunksPosList.Count, ChunksBuildingPercent);
					}, Planet.Enums.Thread.Priority.MainThread, Planet.Enums.Thread.TaskType.Default, false);
				}
			}, false, Planet.Enums.Thread.TaskType.Default);
		}

		/// <summary>
		/// Only acts on the main thread. Example: with a range of 30, index 10 of 40 gives 0.25 ×
		/// 30 = 7.5, truncated to 7; with an accumulator of 5 it reports +2 and stores 7, and a
		/// lower value reports nothing.
		/// </summary>
		private void UpdateProgressBar(int chunkIndex, int chunksCount, int percentRange) {
			if (!_threadController.IsMainThread) return;
			float chunksLoadedRatio = chunkIndex / (float) chunksCount;
			var currentValue = (int) (percentRange * chunksLoadedRatio);
			if (currentValue > _progressBarValueAccumulator) {
				OnProgressBarValueChanged(currentValue - _progressBarValueAccumulator);
				_progressBarValueAccumulator = currentValue;
			}
		}

		/// <summary>
		/// Must be set before Initialize, which reads the player's position; Release sets it back
		/// to null and the tick handler checks for that.
		/// </summary>
		public void SetPlayerController(Planet.Controller.Entity.IPlayerController playerController) {
			_playerController = playerController;
		}

		public void PreCalculateBlockPosArray() {
			_chunkContentProvider.PreCalculate();
		}

		/// <summary>
		/// Builds the map with corners at ±_loadDistance around the chunk position from the server,
		/// so SetLookRadius must run first, as JoinMap does. It then initialises the chunklets
		/// controller, attaches the initial-load and metadata handlers and switches the game state.
		/// A given chunk list is synchronised immediately with a forced request.
		/// </summary>
		public void Initialize(pMapPosition playerPosition, int maxLookRadius,
			List<pChunkPosition> pChunkPositions = null) {
			_lastTransform = _playerController.Position3I;

			_progressBarValueAccumulator = 0;
			var playerChunkPosition = (Planet.Tools.Map.Vector2i)playerPosition.chunk_position;
			// For a load distance of 3 and player chunk (10,10) the corners are (7,7) and (13,13).
			var youChunkCornerA = playerChunkPosition - new Planet.Tools.Map.Vector2i(_loadDistance, _loadDistance);
			var youChunkCornerB = playerChunkPosition + new Planet.Tools.Map.Vector2i(_loadDistance, _loadDistance);
			_map.Init(youChunkCornerA, youChunkCornerB, maxLookRadius);
			_playerChunkletPosition = Planet.Model.Map.Chunklet.ToChunkletPosition(_playerController.Position3I);
			_chunkletsController.Initialize(_loadDistance, _playerChunkletPosition);
			_chunkContentProvider.ChunkSet += ChunkProviderOnInitialChunkSet;
			_chunkContentProvider.ChunkMetadataUpdated += ChunkMetadataContentProviderOnChunkMetadataUpdated;
			_processActionService.SetGameState(GameState.OnMap);

			if (pChunkPositions != null) {
				SyncChunkPositions(pChunkPositions, true);
			}
		}

		/// <summary>
		/// The first call sends the initial chunk request and marks the map joined; later calls
		/// only replace the bounds.
		/// </summary>
		public void SetBounds(Planet.Tools.Bounds2i? bounds) {
			_map.MapBounds = bounds;
			if (!_playerMapJoined) {
				RequestChunks();
				_playerMapJoined = true;
			}
		}

		public void SetRequestChunksAlgorithm(RequestChunksAlgorithm algorithm) {
			_currentRequestChunksAlgorithm = algorithm;
		}

		/// <summary>
		/// The look radius is applied before the join is sent, so the window size is known when
		/// Initialize runs.
		/// </summary>
		public void JoinMap(int chunkletLookRadius, long roomId, int modeId) {
			SetLookRadius(chunkletLookRadius);
			_processActionService.JoinMapAction(roomId, modeId);
		}

		/// <summary>
		/// Does nothing before the first SetBounds call; force chooses the forced leave action.
		/// </summary>
		public void LeaveMap(bool force = false) {
			if (!_playerMapJoined) return;

			if (force)
				_processActionService.ForceLeaveMapAction();
			else
				_processActionService.LeaveMapAction();
		}


		/// <summary>
		/// The bounds are captured when Rebuild is called, but the work runs later as a RebuildMap
		/// task. It unsubscribes chunks outside the bounds, disposes them while resizing, and
		/// requests the newly uncovered ones.
		/// </summary>
		public void Rebuild() {
			var loadBounds = LoadBounds;

			_threadController.AddTask(() => {
				if (!_playerMapJoined || _skipSubscribes) return;

				// Read before the resize, so Resize finds the same outside chunks to dispose.
				var oldChunks = _map.GetOldChunks(loadBounds);

				UnsubscribeOldChunks(oldChunks);

				Resize(loadBounds);

				RequestChunks();
			}, Planet.Enums.Thread.Priority.Normal, Planet.Enums.Thread.TaskType.RebuildMap);
		}

		/// <summary>
		/// Clears IsBuilding on every chunklet of every live chunk and reapplies the look-radius
		/// decision to it.
		/// </summary>
		public void RebuildChunklets() {
			_playerChunkletPosition = Planet.Model.Map.Chunklet.ToChunkletPosition(_playerController.Position3I);
			for (var x = _map.MinChunk.X; x <= _map.MaxChunk.X; x++) {
				for (var z = _map.MinChunk.Z; z <= _map.MaxChunk.Z; z++) {
					var chunk = _map.GetChunk(new Planet.Tools.Map.Vector2i(x, z));
					if (chunk.IsStub || chunk.IsDisposed) continue;
					for (int i = 0; i < chunk.Chunklets.Length; i++) {
						chunk.Chunklets[i].IsBuilding = false;
						BuildChunklet(chunk.Chunklets[i]);
					}
				}
			}
		}
		
		/// <summary>
		/// Stores the rent-window flag for later builds and shows or hides chunklets outside the
		/// look radius in every live chunk.
		/// </summary>
		public void RebuildChunkletsForRentWindow(bool show) {
			_shouldBuildChunkletsBeyondLookCircle = show;
			_playerChunkletPosition = Planet.Model.Map.Chunklet.ToChunkletPosition(_playerController.Position3I);
			for (var x = _map.MinChunk.X; x <= _map.MaxChunk.X; x++) {
				for (var z = _map.MinChunk.Z; z <= _map.MaxChunk.Z; z++) {
					var chunk = _map.GetChunk(new Planet.Tools.Map.Vector2i(x, z));
					if (chunk.IsStub || chunk.IsDisposed) continue;
					for (int i = 0; i < chunk.Chunklets.Length; i++) {
						chunk.Chunklets[i].IsBuilding = false;
						BuildChunkletForRentWindow(chunk.Chunklets[i], show);
					}
				}
			}
		}

		/// <summary>
		/// Marks every chunklet of every live chunk for a light update without rebuilding its mesh.
		/// </summary>
		public void RebuildMapLight() {
			for (var x = _map.MinChunk.X; x <= _map.MaxChunk.X; x++) {
				for (var z = _map.MinChunk.Z; z <= _map.MaxChunk.Z; z++) {
					var chunk = _map.GetChunk(new Planet.Tools.Map.Vector2i(x, z));
					if (chunk.IsStub || chunk.IsDisposed) continue;
					for (var i = 0; i < Planet.Model.Map.Map.MaxChunkletY; i++) {
						var chunklet = chunk.Chunklets[i];
						chunklet.SetLightDirty();
					}
				}
			}
		}

		/// <summary>
		/// Logs the last lists sent for subscription and unsubscription and the current chunk
		/// bounds; both lists start empty, so this works before any subscription.
		/// </summary>
		public void DumpMapStateToReport() {
			var unsubsList = new Planet.Tools.Map.Vector2i[_lastUnsubscribingChunks.Count];
			for (var i = 0; i < _lastUnsubscribingChunks.Count; i++) {
				unsubsList[i] = _lastUnsubscribingChunks[i];
			}

			SLogger.LogError(SLogger.LogComponents.Map,
				"Last unsubscribing chunks list: " + string.Join(",", unsubsList.Select(v => v.ToString()).ToArray()));

			var subsList = new Planet.Tools.Map.Vector2i[_lastSubscribingChunks.Count];
			for (var i = 0; i < _lastSubscribingChunks.Count; i++) {
				subsList[i] = _lastSubscribingChunks[i];
			}

			SLogger.LogError(SLogger.LogComponents.Map,
				"Last subscribing chunks list: " + string.Join(",", subsList.Select(v => v.ToString()).ToArray()));

			SLogger.LogError(SLogger.LogComponents.Map, "LoadBounds: " + _map.Chunks);
		}

		/// <summary>
		/// Undoes the constructor subscriptions and hands the content provider back for the caller
		/// to release, then drops the references to it and to the player controller.
		/// </summary>
		public IList<IReleasable> Release() {
			_chunkletsController.ChunkletBuilt -= ChunkletsControllerOnChunkletBuilt;
			_chunkletsController.VisibleStateChanged -= ChunkletsControllerOnVisibleStateChanged;

			_toolsService.TimeController.Tick -= TimeControllerOnTick;

			var list = new List<IReleasable>() {(IReleasable)_chunkContentProvider};

			_chunkContentProvider = null;
			_playerController = null;

			return list;
		}

		/// <summary>
		/// Load and look distance are set to the same value. The window side is 2r+1, so r = 3
		/// gives 7. Subscription rounds become min(r−1, 3): 2 for r = 3, 3 for r = 5.
		/// </summary>
		public void SetLookRadius(int chunkletLookRadius) {
			_lookDistance = _loadDistance = chunkletLookRadius;
			var chunkLoadMapSize = (uint)(_loadDistance * 2 + 1);
			_chunkContentProvider.ResizeMap(chunkLoadMapSize);
			_chunkletsController.ResizeMap(chunkLoadMapSize);
			UpdateChunkRequestTriggerSizeSqr();

			_subscriptionRound = Mathf.Min(_lookDistance - 1 , DefaultSubscriptionRound);
		}

		/// <summary>
		/// Teleport handling, ignored before the map is joined. A near jump shrinks the window to
		/// the new bounds and unsubscribes what fell out. A far jump unsubscribes every old
		/// position with the previous coordinate offset removed, disposes all chunks, resizes and
		/// empties the grid. The callback then runs, and a far jump subscribes only the target
		/// chunk and waits for it.
		/// </summary>
		public void SubscribeChunk(Planet.Tools.Map.Vector2i chunkPosition, System.Action delayedSubscription,
			bool isTeleportToNearChunk) {
			if(!_playerMapJoined)return;
			// Blocks Rebuild tasks that run while the window is being replaced.
			_skipSubscribes = true;
			
			var oldChunks = new List<Planet.Tools.Map.Vector2i>();

			// For a near jump, Resize disposes the outside chunks and returns their positions,
			// which are then unsubscribed.
			if (isTeleportToNearChunk) {
				oldChunks = Resize(LoadBounds);
				UnsubscribeOldChunks(oldChunks);
			} else { 
				// Old positions are converted back to the previous coordinate frame and
				// unsubscribed with removeOffset false.
				new Planet.Tools.Bounds2i(
					_toolsService.CoordinatesOffsetService.RemovePreviousOffset(_map.MinChunk),
					_toolsService.CoordinatesOffsetService.RemovePreviousOffset(_map.MaxChunk))
				.GetVectorsIntoList(ref oldChunks);
				UnsubscribeOldChunks(oldChunks, false);

				_map.Chunks.Bounds.GetVectorsIntoList(ref oldChunks);
				DisposeChunks(oldChunks);

				Resize(LoadBounds);
				_map.Chunks.Clear();
			}

			_threadController.Clear(Planet.Enums.Thread.TaskType.MeshBuilding | Planet.Enums.Thread.TaskType.BlockActivity);

			// Runs after the old window is released and pending mesh and block tasks are cleared,
			// and before the target chunk is subscribed.
			delayedSubscription.Invoke();

			if (isTeleportToNearChunk) {
				OnAllRequestedChunksLoaded(TeleportChunkLoadState.FirstChunkLoaded);
			} else {
				// The target chunk is counted by hand because it is created here rather than in
				// PrepareChunkForLoading.
				_map.SetChunk(_chunkContentProvider.Create(chunkPosition));
				_teleportChunkWaiting = chunkPosition;
				_subscribedChunksCount++;
				SubscribeChunks(new List<Planet.Tools.Map.Vector2i> {chunkPosition});
			}

			// Syncing the last position to the new one keeps the next tick from treating the jump
			// as movement and rebuilding.
			_lastTransform = _playerController.Position3I;
			_skipSubscribes = false;
		}

		/// <summary>
		/// Queues a request for chunks that are still missing after a teleport, then turns the
		/// highlight on if the player landed on an own or bonus chunk and auto-highlight is
		/// enabled.
		/// </summary>
		public void SubscribeChunksAfterTeleport() {
			_threadController.AddTask(() => {
				RequestChunks(false);
			}, Planet.Enums.Thread.Priority.Normal, Planet.Enums.Thread.TaskType.Default);

			var playerChunk = _map.GetChunk(_playerController.ChunkPosition);
			if(playerChunk == null) return;
			if (playerChunk.RentStatus == ChunkRentStatus.RentedByCurrentPlayer ||
				playerChunk.RentStatus == ChunkRentStatus.BonusChunk) {
				if (EnableAutoHighlightMyChunks) HighlightPlayersRentedChunks(true);
			}
		}

		/// <summary>
		/// Drops every chunk outside the load bounds plus any reported position the map rejects,
		/// resizes to the load bounds and requests again. forceRequestChunks re-requests existing
		/// chunks as well.
		/// </summary>
		public void SyncChunkPositions(List<pChunkPosition> pChunkPositions, bool forceRequestChunks = false) {
			var oldChunks = _map.GetOldChunks(LoadBounds);

			for (var i = 0; i < pChunkPositions.Count; i++) {
				var pPosition = pChunkPositions[i];
				var chunkPos = new Planet.Tools.Map.Vector2i(pPosition.x, pPosition.z);
				// Reported positions that the map rejects are disposed and unsubscribed together
				// with the chunks outside the bounds.
				if (!_map.IsCorrectChunkPosition(chunkPos)) {
					oldChunks.Add(chunkPos);
				}
			}

			DisposeChunks(oldChunks);
			UnsubscribeOldChunks(oldChunks);

			_map.Resize(LoadBounds);

			RequestChunks(forceRequestChunks);
		}
		
		#region Multiple Rings Subscription Settings
		/// <summary>
		/// Most recent lists passed to SubscribeChunks and UnsubscribeOldChunks, kept only for
		/// DumpMapStateToReport.
		/// </summary>
		private List<Vector2i> _lastSubscribingChunks = new List<Vector2i>();
		private List<Vector2i> _lastUnsubscribingChunks = new List<Vector2i>();
		private void OnAllPendingChunksReceived() {
			var allPendingChunksReceived = AllPendingChunksReceived;
			if(allPendingChunksReceived != null)allPendingChunksReceived();
		}
		#endregion
	}
}
