/*
 * Tracks one 16x16x16 cube of blocks inside a chunk: its block counts, the CauldronsInfos map, an
 * attached game object and a pending rebuild state. Callers mark it with SetDirty,
 * SetPriorityDirty or SetLightDirty, which raise ChangeDirtyState. CheckChunkletToBuild later
 * turns the pending state into a ChunkletBuild event and sets IsBuilding, which stays true until a
 * game object is assigned or Disable runs. Visibility is derived from NearPlayer and the mesh's
 * emptiness and announced through VisibleStateChanged. Static helpers convert between world,
 * chunklet and local coordinates by shifting and masking with the SIZE_*_BITS constants.
 */
using System;
using System.Collections.Generic;
using Planet.Enums;
using Planet.Tools;
using Planet.Tools.Map;
using Planet.View.Map;
using UnityEngine;

namespace Planet.Model.Map
{
	public class Chunklet : IChunklet
	{
		public const byte SIZE_X_BITS = 4;
		public const byte SIZE_Y_BITS = 4;
		public const byte SIZE_Z_BITS = 4;
		/// <summary>
		/// Each side is 1 &lt;&lt; 4 = 16 blocks, so BLOCKS_COUNT is 4096; the shifts and masks
		/// below rely on the sizes being powers of two.
		/// </summary>
		public const byte SIZE_X = 1 << SIZE_X_BITS;
		public const byte SIZE_Y = 1 << SIZE_Y_BITS;
		public const byte SIZE_Z = 1 << SIZE_Z_BITS;
		public const int BLOCKS_COUNT = SIZE_X * SIZE_Y * SIZE_Z;

		/// <summary>
		/// Largest local coordinate on each axis, used as the inclusive upper corner in
		/// ToChunkletBounds.
		/// </summary>
		private static readonly Vector3i MaxPositionVector = new Vector3i(15, 15, 15);
		private static readonly Vector3 ChunkletSize = new Vector3(SIZE_X, SIZE_Y, SIZE_Z);
		/// <summary>
		/// Local (8, 8, 8); converted to world space it gives the centre of the Bounds built in the
		/// constructor.
		/// </summary>
		private static readonly Vector3i ChunkletCenter = new Vector3i(SIZE_X / 2, SIZE_Y / 2, SIZE_Z / 2);

		private DirtyStatus _dirty;
		private bool _nearPlayer;

		/// <summary>
		/// Last visibility value reported through VisibleStateChanged; CheckIsVisibleStateChanged
		/// compares against it and flips it.
		/// </summary>
		private bool _currentVisibleState;

		public class CauldronInfo
		{
			public int Metadata;
			public Color32 Color;
			public int Id;

			public CauldronInfo(int id, int metadata, Color32 color)
			{
				Id = id;
				Metadata = metadata;
				Color = color;
			}
		}

		public Chunklet(Vector3i position)
		{
			CauldronsInfos = new Dictionary<Vector3i, CauldronInfo>();
			SolidBlocksCount = 0;
			// A new chunklet counts all 4096 blocks as empty, so IsEmpty is true until the counts
			// are updated.
			EmptyBlocksCount = BLOCKS_COUNT;
			Position = position;
			// For chunklet (0, 0, 0) the centre is world (8, 8, 8) and the size 16, so the box
			// spans 0 to 16 on each axis.
			Bounds = new Bounds(ToWorldPosition(Position, ChunkletCenter), ChunkletSize);
			_dirty = DirtyStatus.None;
			IsBuilt = false;
		}

		public IChunkletGameObject ChunkletGo { get; private set; }

		public Vector3i Position { get; protected set; }

		public int SolidBlocksCount { get; set; }

		public bool IsVisible { get; set; }

		public int EmptyBlocksCount { get; set; }

		public Dictionary<Vector3i, CauldronInfo> CauldronsInfos { get; private set; }

		public bool IsEmpty { get { return EmptyBlocksCount == BLOCKS_COUNT; } }

		/// <summary>
		/// Also true while no game object is attached, which the visibility check then treats as an
		/// empty mesh.
		/// </summary>
		public bool IsMeshEmpty { get { return ReferenceEquals(ChunkletGo, null) || ChunkletGo.IsEmpty; } }

		public bool NearPlayer
		{
			get
			{
				return _nearPlayer;
			}
			set
			{
				// Visibility is rechecked only on a real change, so repeated Enable calls raise no
				// event.
				if (value != _nearPlayer)
				{
					_nearPlayer = value;
					if (CheckIsVisibleStateChanged())
					{
						OnVisibleStateChanged();
					}
				}
			}
		}

		public bool IsBuilding { get; set; }

		public bool HasBlockOnHeightMap { get; set; }

		public virtual bool IsSolid { get { return SolidBlocksCount == BLOCKS_COUNT; } }

		public virtual bool IsStub { get { return false; } }

		public Bounds Bounds { get; private set; }

		public bool IsBuilt { get; set; }

	    public bool IsDisposed { get; private set; }


		public DirtyStatus Dirty { get { return _dirty; } }

		public void SetMaterials(Material[] materials)
		{
		    if (IsDisposed)
		    {
		        SLogger.LogWarning(SLogger.LogComponents.Map, () => "ChunkletGO " + Position + " was disposed");
		        return;
		    }

            if (!IsMeshEmpty)
            {
                ChunkletGo.SetMaterials(materials);
            }
		}

		public void SetDirty()
		{
		    if (IsDisposed)
		    {
		        SLogger.LogWarning(SLogger.LogComponents.Map, () => "ChunkletGO " + Position + " was disposed");
		        return;
		    }

            // PriorityDirty is never lowered to Dirty; a Dirty chunklet may be marked again,
            // raising ChangeDirtyState each time.
            if (!NearPlayer || _dirty == DirtyStatus.PriorityDirty)
            {
                return; //do not build out of loaded area and do not decrease prior build
            }
            OnChangeDirtyState();
            _dirty = DirtyStatus.Dirty;
		}

		public void SetPriorityDirty()
		{
		    if (IsDisposed)
		    {
		        SLogger.LogWarning(SLogger.LogComponents.Map, () => "ChunkletGO " + Position + " was disposed");
		        return;
		    }
            
            // A Dirty chunklet can be raised to PriorityDirty here, but a PriorityDirty one is
            // left alone and raises no event.
            if (!NearPlayer || _dirty == DirtyStatus.PriorityDirty)
            {
                return; //do not build out of loaded area
            }
            OnChangeDirtyState();
		    _dirty = DirtyStatus.PriorityDirty;
		}

		public void SetLightDirty()
		{
            if (IsDisposed)
            {
                SLogger.LogWarning(SLogger.LogComponents.Map, () => "ChunkletGO " + Position + " was disposed");
                return;
            }
            
            // A light rebuild is requested only from the clean state, so a pending full build is
            // never replaced by a light one.
            if (_dirty != DirtyStatus.None || !NearPlayer)
            {
                return; //do not build out of loaded area and do not downgrade build state
            }

            OnChangeDirtyState();
            _dirty = DirtyStatus.LightDirty;
		}

        /// <returns>if chunklet offered to build</returns>
		public bool CheckChunkletToBuild()
		{
		    if (IsDisposed)
		    {
		        SLogger.LogWarning(SLogger.LogComponents.Map, () => "ChunkletGO " + Position + " was disposed");
                return IsBuilding;
            }

            // Nothing is pending, or an earlier build is still running; the dirty state is kept so
            // it is tried again on a later call.
            if (_dirty == DirtyStatus.None || IsBuilding)
            {
                return IsBuilding;
            }

		    // A chunklet whose game object exists but is not visible keeps its dirty state and
		    // waits; one with no game object yet goes on to be built.
		    if (!ReferenceEquals(ChunkletGo, null) && !IsVisible)
		    {
                return IsBuilding;
		    }

			switch (_dirty)
			{
				case DirtyStatus.Dirty:
				case DirtyStatus.PriorityDirty:
                    // IsBuilding is set before the event, so handlers already see the chunklet as
                    // building.
                    IsBuilding = true;
					OnChunkletBuild(_dirty);
					break;
				
				case DirtyStatus.LightDirty:
                    // A light rebuild needs an active game object; otherwise the state stays
                    // LightDirty and is retried on a later call.
                    if (!ReferenceEquals(ChunkletGo, null) && ChunkletGo.IsActive)
				    {
				        IsBuilding = true;
                        OnChunkletBuild(DirtyStatus.LightDirty);
				    }
				    else
				    {
				        return IsBuilding;
				    }
					break;
			}

			// Reached only after ChunkletBuild was raised, so each request is consumed once.
			_dirty = DirtyStatus.None;
            return IsBuilding;
		}

		public event Action<IChunklet> ChangeDirtyState;

		private void OnChangeDirtyState()
		{
			var handler = ChangeDirtyState;
			if (handler != null) handler(this);
		}

	    /// <summary>
	    /// Runs when the attached game object's mesh becomes empty or non-empty, because that
	    /// changes the visibility formula.
	    /// </summary>
	    private void ChunkletGoOnEmptyMeshStateChanged()
	    {
            if (CheckIsVisibleStateChanged())
            {
                OnVisibleStateChanged();
            }
	    }

		public void SetMesh(IMeshData meshData, IChunklet chunklet)
		{
			ChunkletGo.SetMesh(meshData, chunklet);
		}

	    public void SetChunkletGameObject(IChunkletGameObject chunkletGameObject)
	    {
            // The handler is attached only while no game object was set, so repeated assignments
            // don't attach it twice.
            if (ReferenceEquals(ChunkletGo, null))
            {
                chunkletGameObject.EmptyMeshStateChanged += ChunkletGoOnEmptyMeshStateChanged;
            }
	        ChunkletGo = chunkletGameObject;
            // Assigning a game object ends the build started by CheckChunkletToBuild, so later
            // dirty marks can be built.
            IsBuilding = false;
	    }

		public void Dispose()
		{
		    if (IsDisposed)
		    {
                return;
		    }

		    IsBuilt = false;
		    // Set before the game object is destroyed; every guarded method afterwards only logs a
		    // warning and returns.
		    IsDisposed = true;

		    if (!ReferenceEquals(ChunkletGo, null))
		    {
		        ChunkletGo.Destroy();
                ChunkletGo.EmptyMeshStateChanged -= ChunkletGoOnEmptyMeshStateChanged;
                ChunkletGo = null;
		    }
		}

		public void Enable()
		{
		    // Has no IsDisposed guard; changing NearPlayer may raise VisibleStateChanged.
		    NearPlayer = true;
		}

		public void Disable()
		{
		    if (IsDisposed)
		    {
                SLogger.LogWarning(SLogger.LogComponents.Map, () => "ChunkletGO " + Position + " was disposed");
                return;
		    }

            // Clearing IsBuilding lets the next CheckChunkletToBuild start a fresh build.
            IsBuilding = false;
            if (!ReferenceEquals(ChunkletGo, null))
            {
                ChunkletGo.Disable();
            }
		}

        public void Hide()
        {
            // NearPlayer is cleared first, so the visibility change is reported and later dirty
            // marks are ignored before the game object is disabled.
            NearPlayer = false;
            Disable();
        }

		public event Action<DirtyStatus, IChunklet> ChunkletBuild;

		public event Action<Vector3i, bool> VisibleStateChanged;

		private void OnChunkletBuild(DirtyStatus status)
		{
			if (ChunkletBuild != null) ChunkletBuild(status, this);
		}

		private void OnVisibleStateChanged()
		{
			if (VisibleStateChanged != null) VisibleStateChanged(Position, _currentVisibleState);
		}

		private bool CheckIsVisibleStateChanged()
		{
			// Visible when near the player and either the mesh has geometry or the chunklet holds
			// no blocks; a near, fully empty chunklet with no game object counts as visible.
			bool visible = NearPlayer && (!IsMeshEmpty || IsEmpty);
			if (_currentVisibleState != visible)
			{
				// Flipping is enough because this branch runs only when the stored value differs
				// from visible.
				_currentVisibleState = !_currentVisibleState;
				return true;
			}
			return false;
		}

		public static Vector3i ToChunkletPosition(Vector3i point)
		{
			return ToChunkletPosition(point.X, point.Y, point.Z);
		}

		public static Vector3i ToChunkletPosition(int pointX, int pointY, int pointZ)
		{
			// Arithmetic shift rounds toward negative infinity: world x = 37 gives 2, and x = -1
			// gives -1, not 0.
			int x = pointX >> SIZE_X_BITS;
			int y = pointY >> SIZE_Y_BITS;
			int z = pointZ >> SIZE_Z_BITS;
			return new Vector3i(x, y, z);
		}

		public static Vector3i ToLocalPosition(Vector3i point)
		{
			return ToLocalPosition(point.X, point.Y, point.Z);
		}

		public static Vector3i ToLocalPosition(int pointX, int pointY, int pointZ)
		{
			// Masking keeps the low four bits, so 37 maps to 5 and -1 to 15; with
			// ToChunkletPosition this splits any coordinate into two parts.
			int x = pointX & (SIZE_X - 1);
			int y = pointY & (SIZE_Y - 1);
			int z = pointZ & (SIZE_Z - 1);
			return new Vector3i(x, y, z);
		}

		public static Vector3i ToWorldPosition(Vector3i chunkletPosition, Vector3i localPosition)
		{
			// Inverse of the two helpers above: chunklet -1 with local 15 gives (-1 << 4) + 15 =
			// -1.
			return new Vector3i((chunkletPosition.X << SIZE_X_BITS) + localPosition.X, (chunkletPosition.Y << SIZE_Y_BITS) + localPosition.Y, (chunkletPosition.Z << SIZE_Z_BITS) + localPosition.Z);
		}

		public static Bounds3i ToChunkletBounds(Vector3i chunkletPosition)
		{
			// Both corners are block positions, so the upper one is local (15, 15, 15), not 16.
			return new Bounds3i(ToWorldPosition(chunkletPosition, Vector3i.Zero), ToWorldPosition(chunkletPosition, MaxPositionVector));
		}
	}
}
