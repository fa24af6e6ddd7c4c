/*
 * Creates and tracks a column of chunklets for each chunk, listens to their build, dirty and
 * visibility events, and queues rebuilds on the thread controller at a priority chosen by dirty
 * status. Finished mesh data comes back through OnChunkletBuilt. That method moves to the main
 * thread to attach a game object, the mesh and distance-based materials, or disposes the mesh when
 * the chunklet is gone or not near the player. A time tick recomputes chunklet visibility against
 * camera frustums and prunes the set of chunklets marked to build. Initialize must run before any
 * dirty-state or dispose event arrives, because those handlers use the marked set without a null
 * check.
 */
namespace Planet.Controller.Map {
  using System;
  using System.Collections.Concurrent;
  using System.Collections.Generic;
  using Enums;
  using Enums.View;
  using Service.Tools;
  using Tools;
  using Tools.Map;
  using Model.Atlas;
  using Uniject;
  using Uniject.Impl;
  using Model.Map;
  using Model.Map.Block.Builder;
  using Enums.Thread;
  using UnityEngine;
  using View.Map;

  /// <summary>
  /// ChunkletsController.
  /// </summary>
  /// <seealso cref="Uniject.TestableComponent" />
  /// <seealso cref="Planet.Controller.Map.IChunkletsController" />
  public class ChunkletsController : TestableComponent, IChunkletsController {
    readonly IAtlasResources _atlasResources;
    readonly IToolsService _toolsService;
    readonly IChunkletBuilder _chunkletBuilder;

    readonly IChunkletFactory _chunkletFactory;
    readonly IChunkletGameObjectFactory _chunkletGameObjectFactory;

    readonly IMap _map;

    readonly IMeshDataFactory _meshDataFactory;
    readonly IThreadController _threadController;

    /// <summary>
    /// Chunk-to-column map, with each array indexed by chunklet Y. Entries are added in
    /// CreateChunklets and removed when a chunk disposes or on Destroy.
    /// </summary>
    readonly ConcurrentDictionary<IChunk, IChunklet[]> _chunkletsList = new ConcurrentDictionary<IChunk, IChunklet[]>();
    /// <summary>
    /// Scratch list the tick fills with entries to drop from the marked set, then clears, so it is
    /// empty between ticks.
    /// </summary>
    readonly List<IChunklet> _chunkletsToRemove = new List<IChunklet>();

    /// <summary>
    /// Initializes a new instance of the <see cref="ChunkletsController"/> class.
    /// </summary>
    /// <param name="obj">The object.</param>
    /// <param name="chunkletFactory">The chunkletFactory.</param>
    /// <param name="chunkletGameObjectFactory">The chunkletGameObjectFactory.</param>
    /// <param name="threadController">The threadController.</param>
    /// <param name="map">The map.</param>
    /// <param name="chunkletBuilder">The chunkletBuilder.</param>
    /// <param name="meshDataFactory">The meshDataFactory.</param>
    /// <param name="atlasResources">The resources.</param>
    /// <param name="toolsService">The toolsService.</param>
    public ChunkletsController([Specify(Path = "Map")] TestableGameObject obj,
                               IChunkletFactory chunkletFactory, IChunkletGameObjectFactory chunkletGameObjectFactory,
                               IThreadController threadController, IMap map, IChunkletBuilder chunkletBuilder,
                               IMeshDataFactory meshDataFactory, IAtlasResources atlasResources, IToolsService toolsService)
      : base(obj) {
      _chunkletFactory = chunkletFactory;
      _chunkletGameObjectFactory = chunkletGameObjectFactory;
      _threadController = threadController;
      _map = map;
      _chunkletBuilder = chunkletBuilder;
      _meshDataFactory = meshDataFactory;
      _atlasResources = atlasResources;
      _toolsService = toolsService;

      // The tick drives visibility culling and pruning of the marked set; it does nothing until
      // IsAllInitialChunksBuilt is true and the component is enabled.
      _toolsService.TimeController.Tick += TimeControllerOnTick;
    }

    public event Action<Vector3i> ChunkletBuilt;
    public event Action<Vector3i, bool> VisibleStateChanged;

    /// <summary>
    /// Gets a value indicating whether the IsAllInitialChunksBuilt.
    /// </summary>
    /// <value>
    ///   <c>true</c> if IsAllInitialChunksBuilt; otherwise, <c>false</c>.
    /// </value>
    public bool IsAllInitialChunksBuilt {
      get;
      set;
    }

    /// <summary>
    /// Builds the chunklet.
    /// </summary>
    /// <param name="chunklet">The chunklet.</param>
    public void BuildChunklet(IChunklet chunklet) {
      // Calls the builder directly instead of queuing on _threadController, but the result still
      // goes through OnChunkletBuilt and so reaches the main thread.
      _chunkletBuilder.Build(chunklet, OnChunkletBuilt);
    }

    bool _isChunkletInvisibleMode;
    /// <summary>
    /// Set of chunklets waiting to be rebuilt; only the keys matter and the byte value is always 0.
    /// It stays null until Initialize.
    /// </summary>
    ConcurrentDictionary<IChunklet, byte> _markToBuildChunkletList;
    /// <summary>
    /// Reference point for level-of-detail distance in SetChunkletLOD.
    /// </summary>
    Vector3i _playerChunkletPosition;

    /// <summary>
    /// Clears the chunks to build.
    /// </summary>
    public void ClearChunksToBuild() {
      // The null-conditional call allows this to run before Initialize has created the set.
      _markToBuildChunkletList?.Clear();
    }

    /// <summary>
    /// Creates the chunklets.
    /// </summary>
    /// <param name="chunk">The chunk.</param>
    /// <returns>IChunklet[]</returns>
    public IChunklet[] CreateChunklets(IChunk chunk) {
      // One chunklet per vertical layer, Y from 0 to Map.MaxChunkletY - 1, all sharing the chunk's
      // X and Z.
      var chunklets = new IChunklet[Map.MaxChunkletY];
      for (int y = 0; y < Map.MaxChunkletY; y++) {
        IChunklet chunklet = _chunkletFactory.CreateChunklet(new Vector3i(chunk.Position.X, y, chunk.Position.Z), chunk);

        chunklet.ChunkletBuild += OnBuildChunklet;
        chunklet.VisibleStateChanged += ChunkletOnVisibleStateChanged;
        chunklet.ChangeDirtyState += ChunkletOnChangeDirtyState;

        chunklets[y] = chunklet;
      }

      // If the chunk is already registered, TryAdd keeps the existing array, so the chunklets
      // returned here are not tracked by this controller.
      chunk.Disposed += OnDisposed;
      _chunkletsList.TryAdd(chunk, chunklets);

      return chunklets;
    }

    /// <summary>
    /// Destroys this instance.
    /// </summary>
    public void Destroy() {
      // An exception while disposing chunklets is logged, not rethrown; the finally block still
      // resets all state.
      try {
        foreach (KeyValuePair<IChunk, IChunklet[]> chunkToChunklets in _chunkletsList) {
          for (int i = 0; i < chunkToChunklets.Value.Length; i++) {
            IChunklet chunklet = chunkToChunklets.Value[i];
            chunklet.ChangeDirtyState -= ChunkletOnChangeDirtyState;
            chunklet.VisibleStateChanged -= ChunkletOnVisibleStateChanged;
            chunklet.Dispose();
          }
        }
      } catch (Exception exception) {
        SLogger.LogException(exception);
      } finally {
        // Clears the map, resets the initial-build flag and drops queued BuildChunklet tasks, so
        // no pending build runs against disposed chunklets.
        _chunkletsList.Clear();
        IsAllInitialChunksBuilt = false;
        _threadController.Clear(TaskType.BuildChunklet);
      }

      _markToBuildChunkletList?.Clear();
    }

    /// <summary>
    /// Enables the chunklets renderer.
    /// </summary>
    /// <param name="enable">if set to <c>true</c> [enable].</param>
    public void EnableChunkletsRenderer(bool enable) {
      // Remembered so that chunklets built later also start with their renderer off (see
      // OnChunkletBuilt).
      _isChunkletInvisibleMode = !enable;

      foreach (KeyValuePair<IChunk, IChunklet[]> chunkToChunklets in _chunkletsList) {
        for (int i = 0; i < chunkToChunklets.Value.Length; i++) {
          IChunklet chunklet = chunkToChunklets.Value[i];

          // Chunklets that have no game object yet are skipped; they pick up the mode when their
          // build finishes.
          if (ReferenceEquals(chunklet.ChunkletGo, null)) {
            continue;
          }

          chunklet.ChunkletGo.EnableRenderer(enable);
        }
      }
    }

    /// <summary>
    /// When enabling, chunks rented by the current player or marked as bonus keep their original
    /// materials, and every other chunk is flagged grayscale and given grayscale materials.
    /// Disabling restores the original materials on every chunk. Null or disposed chunks are
    /// skipped only when enabling.
    /// </summary>
    public void HighlightPlayersRentedChunks(bool enable) {
      foreach (KeyValuePair<IChunk, IChunklet[]> chunkWithChunklets in _chunkletsList) {
        IChunk chunk = chunkWithChunklets.Key;

        if (enable) {
          if (chunk == null || chunk.IsDisposed) {
            continue;
          }

          if (chunk.RentStatus == ChunkRentStatus.RentedByCurrentPlayer ||
              chunk.RentStatus == ChunkRentStatus.BonusChunk) {
            SetOriginalChunkMaterial(chunkWithChunklets);
          } else {
            chunk.IsGrayscale = true;
            SetChunkletsMaterials(chunkWithChunklets.Value, _atlasResources.GetGrayscaledMaterialsByAtlasType);
          }
        } else {
          SetOriginalChunkMaterial(chunkWithChunklets);
        }
      }
    }

    /// <summary>
    /// Initializes the specified load radius.
    /// </summary>
    /// <param name="loadRadius">The load radius.</param>
    /// <param name="playerChunkletPosition">The player chunklet position.</param>
    public void Initialize(int loadRadius, Vector3i playerChunkletPosition) {
      // The diameter covers the radius on both sides plus the centre: radius 3 gives 7, and the
      // marked set's initial capacity is 7*7*7 = 343.
      int mapDiameter = loadRadius * 2 + 1;
      // The concurrency level is processor count minus one, but at least 2: 8 cores give 7, and 2
      // cores give 2.
      _markToBuildChunkletList = new ConcurrentDictionary<IChunklet, byte>(MathU.Max(2, SystemInfo.processorCount - 1), mapDiameter * mapDiameter * mapDiameter);
      _chunkletGameObjectFactory.Resize(mapDiameter);
      _playerChunkletPosition = playerChunkletPosition;
    }

    /// <summary>
    /// Resizes the map.
    /// </summary>
    /// <param name="loadDiameter">The load diameter.</param>
    public void ResizeMap(uint loadDiameter) {
      // The mesh data pool is sized by the squared diameter (7 gives 49); the game object factory
      // gets the diameter itself.
      _meshDataFactory.Resize(loadDiameter * loadDiameter);
      _chunkletGameObjectFactory.Resize((int)loadDiameter);
    }

    /// <summary>
    /// Updates the LOD.
    /// </summary>
    /// <param name="playerChunkletPosition">The player chunklet position.</param>
    public void UpdateLOD(Vector3i playerChunkletPosition) {
      _playerChunkletPosition = playerChunkletPosition;
      // Copies the keys into a list and walks each chunk's own Chunklets array. Grayscale chunks
      // are skipped so their grayscale materials are not replaced.
      lock (_chunkletsList) {
        var chunks = new List<IChunk>(_chunkletsList.Keys);
        for (var i = 0; i < chunks.Count; i++) {
          if (chunks[i].IsGrayscale || chunks[i].Chunklets == null) {
            continue;
          }

          for (int c = 0; c < chunks[i].Chunklets.Length; c++) {
            SetChunkletLOD(chunks[i].Chunklets[c]);
          }
        }
      }
    }

    /// <summary>
    /// A chunklet that is not building is marked only when CheckChunkletToBuild returns false. The
    /// tick later removes entries once that check returns true.
    /// </summary>
    void ChunkletOnChangeDirtyState(IChunklet chunklet) {
      if (!chunklet.IsBuilding) {
        if (!chunklet.CheckChunkletToBuild()) {
          _markToBuildChunkletList.TryAdd(chunklet, 0);
        }
      } else {
        //if the chunklet is in build state and player makes any changes to the terrain we have to rebuild it
        _markToBuildChunkletList.TryAdd(chunklet, 0);
      }
    }

    void ChunkletOnVisibleStateChanged(Vector3i position, bool isShown) {
      if (VisibleStateChanged != null) {
        VisibleStateChanged(position, isShown);
      }
    }

    /// <summary>
    /// PriorityDirty is queued at Highest priority with isPriority true, so the main-thread step is
    /// also queued as priority. Dirty is queued at Normal priority. LightDirty is queued at Normal
    /// priority and passes true as the builder's third argument. Any other status queues nothing.
    /// </summary>
    void OnBuildChunklet(DirtyStatus status, IChunklet chunklet) {
      switch (status) {
      case DirtyStatus.PriorityDirty:
        _threadController.AddTask(
          () => { _chunkletBuilder.Build(chunklet, OnChunkletBuilt, isPriority: true); },
          Priority.Highest, TaskType.BuildChunklet);
        break;
      case DirtyStatus.Dirty:
        _threadController.AddTask(() => { _chunkletBuilder.Build(chunklet, OnChunkletBuilt); }, Priority.Normal,
                                  TaskType.BuildChunklet);
        break;
      case DirtyStatus.LightDirty:
        _threadController.AddTask(() => { _chunkletBuilder.Build(chunklet, OnChunkletBuilt, true); }, Priority.Normal,
                                  TaskType.BuildChunklet);
        break;
      }
    }

    /// <summary>
    /// Detaches first so the same chunk cannot run this cleanup twice. Its chunklets also leave the
    /// marked set, so the tick no longer checks them.
    /// </summary>
    void OnDisposed(IChunk chunk) {
      chunk.Disposed -= OnDisposed;

      if (_chunkletsList.TryRemove(chunk, out IChunklet[] chunklets)) {
        for (var i = 0; i < chunklets.Length; i++) {
          chunklets[i].ChunkletBuild -= OnBuildChunklet;
          _markToBuildChunkletList.TryRemove(chunklets[i], out _);
        }
      }
    }

    void TimeControllerOnTick() {
      if (!IsAllInitialChunksBuilt || !Enabled) {
        return;
      }

      // Frustums are recalculated every tick, only for cameras whose culling mask includes bit 0
      // (the Default layer).
      var cameraFrustumPlanes = new List<Plane[]>();
      for (int i = 0; i < Camera.allCamerasCount; i++) {
        Camera camera = Camera.allCameras[i];
        if ((camera.cullingMask & 1) == 1) {
          cameraFrustumPlanes.Add(GeometryUtility.CalculateFrustumPlanes(camera));
        }
      }

      foreach (KeyValuePair<IChunk, IChunklet[]> chunkToChunklets in _chunkletsList) {
        for (int i = 0; i < chunkToChunklets.Value.Length; i++) {
          // Each chunklet is reset to hidden, then becomes visible if its bounds intersect any
          // frustum; the first hit ends the search.
          chunkToChunklets.Value[i].IsVisible = false;
          for (int j = 0; j < cameraFrustumPlanes.Count; j++) {
            if (GeometryUtility.TestPlanesAABB(cameraFrustumPlanes[j], chunkToChunklets.Value[i].Bounds)) {
              chunkToChunklets.Value[i].IsVisible = true;
              break;
            }
          }
        }
      }

      // Drops disposed chunklets, and chunklets that are not building and whose
      // CheckChunkletToBuild returns true. Removal happens in the second loop.
      foreach (IChunklet chunklet in _markToBuildChunkletList.Keys) {
        if (chunklet.IsDisposed) {
          _chunkletsToRemove.Add(chunklet);
        } else if (!chunklet.IsBuilding && chunklet.CheckChunkletToBuild()) {
          _chunkletsToRemove.Add(chunklet);
        }
      }

      for (int i = 0; i < _chunkletsToRemove.Count; i++) {
        _markToBuildChunkletList.TryRemove(_chunkletsToRemove[i], out _);
      }

      _chunkletsToRemove.Clear();
    }

    void OnChunkletBuilt(IMeshData meshData, IChunklet chunklet, bool isPriority = false) {
      // All work runs as a main-thread task, queued with the build's priority flag.
      _threadController.AddTaskToMainThread(() => {
        // The flags are set and ChunkletBuilt is raised before the null check, so a null mesh
        // still marks the chunklet built before the exception is thrown inside the task.
        chunklet.IsBuilding = false;
        chunklet.IsBuilt = true;

        OnChunkletBuilt(chunklet.Position);

        if (meshData == null) {
          throw new ArgumentNullException(nameof(meshData));
        }

        // The mesh is disposed when the chunklet no longer needs it, whether disposed or no longer
        // near the player.
        if (chunklet.IsDisposed || !chunklet.NearPlayer) {
          meshData.Dispose();
          return;
        }

        // An existing game object is reused; a new one is requested from the factory only on the
        // first successful build.
        IChunkletGameObject chunkletGo = chunklet.ChunkletGo ?? _chunkletGameObjectFactory.CreateChunkletGameObject(chunklet);
        chunklet.SetChunkletGameObject(chunkletGo);

        chunklet.SetMesh(meshData, chunklet);

        IChunk chunk = _map.GetChunk((Vector2i)chunklet.Position);
        // Grayscale chunks keep the grayscale materials set by HighlightPlayersRentedChunks.
        if (!chunk.IsGrayscale) {
          SetChunkletLOD(chunklet);
        }

        if (_isChunkletInvisibleMode) {
          chunklet.ChunkletGo.EnableRenderer(false);
        }
      }, isPriority, TaskType.BuildChunklet);
    }

    void OnChunkletBuilt(Vector3i position) {
      if (ChunkletBuilt != null) {
        ChunkletBuilt(position);
      }
    }

    void SetChunkletLOD(IChunklet chunklet) {
      // Half the distance, truncated toward zero: a distance of 5 gives 2.5, so 2, and the
      // chunklet at the player's position gets 0.
      int factor = (int)(Vector3i.Distance(chunklet.Position, _playerChunkletPosition) * .5f);
      IChunkletGameObject chunkletGo = chunklet.ChunkletGo;

      if (chunkletGo == null) {
        return;
      }

      AtlasType atlasTypes = chunkletGo.AtlasTypes;
      // AtlasType is treated as short bit flags; 0 means the game object uses no atlas, so its
      // materials are left alone.
      if ((short)atlasTypes == 0) {
        return;
      }

      var materials = new List<Material>();

      var atlasTypeValues = (AtlasType[])Enum.GetValues(typeof(AtlasType));
      // Starts at index 1, skipping the first entry of the sorted value array. It adds one
      // material for each declared value whose bits are all set in atlasTypes, in value order.
      for (int i = 1; i < atlasTypeValues.Length; i++) {
        AtlasType atlasType = atlasTypeValues[i];
        if ((short)((short)atlasTypes & (short)atlasType) == (short)atlasType) {
          materials.Add(_atlasResources.GetMaterialByAtlasType(atlasType, factor));
        }
      }

      chunklet.SetMaterials(materials.ToArray());
    }

    static void SetChunkletsMaterials(IChunklet[] chunklets, Func<AtlasType, Material> getFunc) {
      for (var y = 0; y < chunklets.Length; y++) {
        IChunkletGameObject chunkletGo = chunklets[y].ChunkletGo;
        if (chunkletGo == null) {
          continue;
        }

        AtlasType atlasTypes = chunkletGo.AtlasTypes;
        if ((short)atlasTypes == 0) {
          continue;
        }
        
        var materials = new List<Material>();
        
        // Tests only the eight single-bit flags 1 through 128. For example, atlasTypes 5 matches 1
        // and 4 and yields two materials in that order.
        for (int i = 0; i < 8; i++) {
          var atlasType = (AtlasType)(short)(1 << i);
          if ((short)((short)atlasTypes & (short)atlasType) == (short)atlasType) {
            materials.Add(getFunc(atlasType));
          }
        }

        chunklets[y].SetMaterials(materials.ToArray());
      }
    }

    void SetOriginalChunkMaterial(KeyValuePair<IChunk, IChunklet[]> chunkChunklets) {
      IChunk chunk = chunkChunklets.Key;
      chunk.IsGrayscale = false;

      // Restores materials at LOD factor 0 whatever the distance. Because IsGrayscale is now
      // false, the next UpdateLOD sets distance-based materials again.
      SetChunkletsMaterials(chunkChunklets.Value, atlasType => _atlasResources.GetMaterialByAtlasType(atlasType, 0));
    }
  }
}
