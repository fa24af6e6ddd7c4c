/*
 * Applies block changes to the loaded map: the player's own puts and removals, and block changes
 * reported by the server. A put or remove writes the block into its chunk at once. It then queues
 * a main-thread task that notifies neighbours, and that task queues a background task to update
 * the height maps and sky and block light and return the chunklets to rebuild. Those chunklets
 * collect in a shared set under one lock and are flushed as dirty on every second time-controller
 * tick. Server events for a chunk can be held back while it is locked and replayed on unlock.
 */
using System;
using System.Collections.Generic;
using Planet.Controller;
using Planet.Enums;
using Planet.Enums.Thread;
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Service.Network;
using Planet.Service.Tools;
using Planet.Tools;
using Planet.Tools.Map;
using protocol;
using Uniject.Interface;

namespace Planet.Service.Map
{
	public class BlocksProcessService : IBlocksProcessService, IReleasable
	{
		/// <summary>
		/// Delay handed to the delayed launcher after which a locked chunk is unlocked
		/// automatically.
		/// </summary>
		private const int MaxTimeToLockChunk = 1000;
		
		private readonly IBlockDataFactory _blockDataFactory;
		/// <summary>
		/// Chunklet positions awaiting a rebuild, each paired with the sendEvent flag of the change
		/// that produced it; background tasks fill it and TimeControllerOnTick drains it, both
		/// under _lockObject.
		/// </summary>
		private readonly HashSet<Couple<Vector3i, bool>> _chunklets = new HashSet<Couple<Vector3i, bool>>();
		/// <summary>
		/// Chunks whose incoming server block events are buffered instead of applied; an entry is
		/// removed when its chunk is unlocked.
		/// </summary>
		private readonly IDictionary<Vector2i, LockedChunkInfo> _lockedChunks = new Dictionary<Vector2i, LockedChunkInfo>();
		
		private readonly ILightCalculationService _lightCalculationService;
		private readonly IMap _map;
		private readonly IThreadController _threadController;
		private readonly IToolsService _toolsService;
		private readonly IDelayedStartLauncher _delayedStartLauncher;
		/// <summary>
		/// Flips between 0 and 1 on every tick so that the flush runs on every second tick.
		/// </summary>
		private byte _evenTick;
		private IProcessActionService _processActionService;
		/// <summary>
		/// Guards _chunklets and _lockedChunks, which are touched from background tasks, the tick
		/// and server events.
		/// </summary>
		private readonly object _lockObject = new object();
		
		public event Action HeightMapChanged;
		public event Action PrecipitationHeightMapChanged;

		/// <summary>
		/// Initializes the light service with the map and subscribes to the tick; Release removes
		/// the subscription.
		/// </summary>
		public BlocksProcessService(IBlockDataFactory blockDataFactory, ILightCalculationService lightCalculationService,
			IMap map, IProcessActionService processActionService, IThreadController threadController, IToolsService toolsService, IDelayedStartLauncher delayedStartLauncher)
		{
			_blockDataFactory = blockDataFactory;
			_lightCalculationService = lightCalculationService;
			_lightCalculationService.Initialize(map);
			_map = map;
			_processActionService = processActionService;
			_threadController = threadController;
			_toolsService = toolsService;
			_delayedStartLauncher = delayedStartLauncher;
			
			_toolsService.TimeController.Tick += TimeControllerOnTick;
		}
		
		/// <summary>
		/// Only converts the global position to chunk and local coordinates and forwards the
		/// action; the map is not changed here.
		/// </summary>
		public void ApplyItemToBlock(Vector3i globalPosition, pItem handItem, int tdl)
		{
			var chunkPos = Chunk.ToChunkPosition(globalPosition);
			var localPositon = Chunk.ToLocalPosition(globalPosition);
			_processActionService.ApplyItemToBlockAction(chunkPos, localPositon, handItem, tdl);
		}
		
		public void ProcessModifiedBlockEvent(BlockInfo blockInfo)
		{
			var chunkPosition = new Vector2i(blockInfo.chunkX, blockInfo.chunkZ);
			lock (_lockObject)
			{
				// While the chunk is locked the event is only queued; UpdateListOfLockedChunks
				// replays it on unlock.
				if (_lockedChunks.ContainsKey(chunkPosition))
				{
					var info = _lockedChunks[chunkPosition];
					if (info.Locked)
					{
						info.BlockInfoList.Add(blockInfo);
						return;
					}
				}
			}
			
			// Events for chunks that are not loaded are dropped.
			if(!_map.IsChunkPresent(chunkPosition)) return;

			var globalPosition = Chunk.ToWorldPosition(chunkPosition, new Vector3i((int) blockInfo.x, (int) blockInfo.y, (int) blockInfo.z));
			var blockData = _map.GetBlockData(globalPosition.X, globalPosition.Y, globalPosition.Z);
			var block = _map.GetBlock(blockData.Id);
			if (blockInfo.blockType != BlockFactory.AirId)
			{ 
				// For leaves and snow, an event whose metadata has bit 0x8 set is ignored.
				if(blockInfo.blockType == BlockFactory.LeavesId || blockInfo.blockType == BlockFactory.SnowId){ 
					if((blockInfo.BlockData & 0x8) == 0x8)  return;
				}
                
				// Nothing to do when the block already matches both id and metadata.
				if(blockData.Id == (byte)blockInfo.blockType && blockData.Metadata == blockInfo.BlockData) return;
				// A non-replaceable block already in place is broken first, without notifying the
				// server, before the new block is put.
				if(block != null && !block.Material.Replaceable) block.BreakBlock(_map, this, globalPosition, null, false);
				// sendEvent is false for the break and the put, so the server's own change is not sent back to it.
				// notifyNeighbour is false as well.
				PutBlockData((byte)blockInfo.blockType, blockInfo.BlockData, globalPosition, false,false);
			}
			else if(block != null) block.BreakBlock(_map, this, globalPosition, null, false);
		}

		public void PutBlockData(byte blockId, byte metaData, Vector3i pos, bool sendEvent = true, bool notifyNeighbour = true)
		{
			var blockDataToBuild = _blockDataFactory.CreateBlockData(blockId, metaData, 1, 1);
			
			// Putting air does nothing; removals go through RemoveBlockData.
			if(blockDataToBuild.Id == BlockFactory.AirId) return;
			
			var blockData = _map.GetBlockData(pos.X, pos.Y, pos.Z);
			// && binds tighter than ||, so an indestructible target always stops the put, while an
			// identical block stops it only when sendEvent is false.
			if (blockData.IsIndestructible || blockData.Id == blockDataToBuild.Id && blockDataToBuild.Metadata == blockData.Metadata && !sendEvent) return;

			// The new block starts with the light of the block it replaces; the background pass
			// then recalculates light around it.
			blockDataToBuild.BlockLight = blockData.BlockLight;
			blockDataToBuild.SkyLight = blockData.SkyLight;

			var chunkPosition = Chunk.ToChunkPosition(pos);
			var localPosition = Chunk.ToLocalPosition(pos);

			var chunkInstance = _map.GetChunkInstance(chunkPosition);

			if (chunkInstance == null || chunkInstance.IsDisposed) return;
			
			if (chunkInstance.IsDisposed) return;
			// The block is written at once on the calling thread; neighbour notification and
			// lighting follow asynchronously.
			chunkInstance.SetBlockData(blockDataToBuild, localPosition);
			var block = _map.GetBlock(blockDataToBuild.Id);
			if (block != null) block.DependentPut(this, metaData, pos);
			// Nested scheduling: neighbours are notified on the main thread first, and only then
			// is the lighting pass queued as a high-priority background task.
			_threadController.AddTaskToMainThread(() =>
			{
				if (notifyNeighbour) NotifyBlockChange(pos);
				_threadController.AddTask(() =>
				{
					var processResult = PutBlockProcessing(pos, chunkInstance, localPosition, blockDataToBuild);
					if(processResult == null) return;
					lock (_lockObject)
					{
						// sendEvent is kept with each chunklet so the tick flush can choose
						// SetPriorityDirty over SetDirty.
						for (var i = 0; i < processResult.Count; i++) _chunklets.Add(new Couple<Vector3i, bool>(processResult[i], sendEvent));
					}
				}, Priority.High, TaskType.RebuildMap, sendEvent);
			}, sendEvent, TaskType.RebuildMap);
			// The server is told about the put after the work is queued, using local and chunk
			// positions.
			if (sendEvent) 
				_processActionService.PutBlockAction(localPosition, chunkPosition, blockDataToBuild.Id, blockDataToBuild.Metadata);
		}

		public void RemoveBlockData(Vector3i pos, bool sendEvent = true, bool notifyNeighbour = true)
		{
			var blockData = _map.GetBlockData(pos.X, pos.Y, pos.Z);
			
			// Empty and indestructible blocks are left untouched.
			if (blockData.IsIndestructible || blockData.IsEmpty) return;

			SLogger.Log(SLogger.LogComponents.Blocks, () => {return "Removing block in chunklet: " + Chunklet.ToChunkletPosition(pos) + " pos: "+Chunklet.ToLocalPosition(pos);});

			// The replacement air block carries over the removed block's sky and block light.
			var emptyBlock = _blockDataFactory.CreateBlockData(0, 0, blockData.SkyLight, blockData.BlockLight);
			var chunkPosition = Chunk.ToChunkPosition(pos);
			var localPosition = Chunk.ToLocalPosition(pos);
			
			// The server is notified before the chunk instance is checked, so the action is sent
			// even if the chunk is not loaded.
			if (sendEvent) _processActionService.PutBlockAction(localPosition, chunkPosition, 0, 0);

			var chunkInstance = _map.GetChunkInstance(chunkPosition);
			
			if (chunkInstance == null || chunkInstance.IsDisposed) return;
			
			if (chunkInstance.IsDisposed) return;
			chunkInstance.SetBlockData(emptyBlock, localPosition);
			// Removing a cauldron also drops its entry from the chunklet at vertical index pos.Y
			// >> 4, that is 16 blocks per chunklet.
			if (blockData.Id == BlockFactory.CauldronId)
			{
				var chunklet = chunkInstance.Chunklets[pos.Y >> 4];
				chunklet.CauldronsInfos.Remove(localPosition);
			}
			// Same main-thread-then-background sequence as PutBlockData, with
			// RemoveBlockProcessing doing the lighting.
			_threadController.AddTaskToMainThread(() =>
			{
				if(notifyNeighbour) NotifyBlockChange(pos);
				_threadController.AddTask(() =>
				{
					var processResult = RemoveBlockProcessing(pos, chunkInstance, localPosition);
					if(processResult == null) return;
					lock (_lockObject)
					{
						for (var i = 0; i < processResult.Count; i++)
						{
							var couple = new Couple<Vector3i, bool>();
							couple.Set(processResult[i], sendEvent);
							_chunklets.Add(couple);
						}
					}
				}, Priority.High, TaskType.RebuildMap, sendEvent);
			}, sendEvent, TaskType.RebuildMap);
		}

		public void UpdateListOfLockedChunks(Vector2i chunkPosition, bool needLock)
		{
			lock (_lockObject)
			{
				if (_lockedChunks.ContainsKey(chunkPosition))
				{
					var info = _lockedChunks[chunkPosition];
					// Locked is set and written back before any replay, so the replayed events
					// below see the chunk as unlocked and are applied instead of queued again; the
					// lock taken inside ProcessModifiedBlockEvent is re-entered on the same
					// thread.
					info.Locked = needLock;
					// LockedChunkInfo is a struct, so the changed copy must be stored back in the
					// dictionary.
					_lockedChunks[chunkPosition] = info;
					if (needLock)
					{
						//Процесс не может быть бесконечным
						_delayedStartLauncher.PerformAction(() => UpdateListOfLockedChunks(chunkPosition, false), MaxTimeToLockChunk);
					}
					else
					{
						//Если чанк был залочен и его анлочили надо применить всю скопившуюся информацию. 
						for (var i = 0; i < info.BlockInfoList.Count; i++) ProcessModifiedBlockEvent(info.BlockInfoList[i]);
						info.BlockInfoList.Clear();
						// Removing the entry ends the lock; a later timed unlock finds no entry
						// and, with needLock false, does nothing.
						_lockedChunks.Remove(chunkPosition);
					}	
				}
				else if (needLock)
				{
					// The first lock of a chunk creates its buffer; an unlock request for a chunk
					// with no entry is ignored.
					_lockedChunks[chunkPosition] = new LockedChunkInfo{Locked = true, BlockInfoList=new List<BlockInfo>()};
					//Процесс не может быть бесконечным
					_delayedStartLauncher.PerformAction(() => UpdateListOfLockedChunks(chunkPosition, false), MaxTimeToLockChunk);
				}
			}
		}
		
		private void TimeControllerOnTick()
		{
			// _evenTick goes 1, 0, 1, 0 over successive ticks; only ticks that leave it at 0
			// flush.
			_evenTick ^= 1;
			if (_evenTick == 1) return;
			lock (_lockObject)
			{
				foreach (var couple in _chunklets)
				{
					var chunklet = _map.GetChunkletData(couple.First);
					// Stub or disposed chunklets are skipped, and since the set is cleared
					// afterwards they are not retried.
					if(chunklet.IsStub || chunklet.IsDisposed) continue;
					// Changes sent to the server get priority rebuilds; server-originated changes
					// get ordinary ones.
					if (couple.Second) chunklet.SetPriorityDirty();
					else chunklet.SetDirty();
				}
				_chunklets.Clear();
			}
		}

		private void CalculatePrecipitationHeightMap(Vector3i pos, IChunk chunk, Vector3i localPosition, bool removeBlock)
		{
			var oldHeight = chunk.PrecipitationHeightMap[localPosition.X][localPosition.Z];
			// For a removal the column is recomputed only when the removed block sat just under
			// the stored height; for a put only when it is at or above it. Example: a put at y 70
			// over a stored height of 65 scans down from 70, and if the placed block blocks
			// movement the height becomes 71.
			if (removeBlock ? oldHeight == pos.Y + 1 : oldHeight <= pos.Y)
			{
				// Scans down to the first block that blocks movement or is liquid; if none is
				// found the stored height is left as it was.
				for (var y = pos.Y; y >= 0; y--)
				{
					var m = _map.GetBlockMaterial(pos.X, y, pos.Z);
					if (m.BlocksMovement || m.IsLiquid)
					{
						chunk.PrecipitationHeightMap[localPosition.X][localPosition.Z] = (short) (y+1);
						if (!chunk.IsDisposed) OnPrecipitationHeightMapChanged();
						break;
					}
				}
			}
		}
		
		private void NotifyBlockChange(Vector3i position)
		{
			// Each existing neighbour along Vector3i.Directions gets OnNeighborBlockChange with
			// the changed position and the direction from it to that neighbour.
			for (int i = 0, len = Vector3i.Directions.Length; i < len; i++)
			{
				var neighbourPosition = position + Vector3i.Directions[i];
				var block = _map.GetBlock(neighbourPosition.X, neighbourPosition.Y, neighbourPosition.Z);
				if (block != null)
				{
					block.OnNeighborBlockChange(this, _map, position, Vector3i.Directions[i]);
				}
			}
		}

		private void OnHeightMapChanged()
		{
			if (HeightMapChanged != null) HeightMapChanged();
		}
		
		private void OnPrecipitationHeightMapChanged()
		{
			if (PrecipitationHeightMapChanged != null) PrecipitationHeightMapChanged();
		}
		
		private List<Vector3i> PutBlockProcessing(Vector3i pos, IChunk chunk, Vector3i localPosition, BlockData blockDataToBuild)
		{
			if (chunk.IsDisposed) return null;

			CalculatePrecipitationHeightMap(pos, chunk, localPosition, false);

			// Collects the chunklets touched by light updates; those not in the rebuild list are
			// later only marked light-dirty.
			var oldLightChunklets = new HashSet<Vector3i>();
			var oldHeight = chunk.HeightMap[localPosition.X][localPosition.Z];

			// An opaque or fluid block at or above the stored column height raises it to pos.Y +
			// 1, and sky light is recomputed from pos.Y down to the old height; otherwise only the
			// block's own cell is relit. Example: old height 64 and a put at y 70 give height 71
			// and sky updates for y 70 down to 64.
			if ((!blockDataToBuild.IsTransparent || blockDataToBuild.IsFluid) && oldHeight <= pos.Y)
			{
				chunk.HeightMap[localPosition.X][localPosition.Z] = (short) (pos.Y + 1);
				UpdateHasBlockOnHeightMapFlag(chunk);
				for (var y = pos.Y; y >= oldHeight; y--) _lightCalculationService.UpdateLight(LightType.Sky, pos.X, y, pos.Z, oldLightChunklets);
				// When the old height lies on a chunklet boundary (a multiple of 16), the chunklet
				// holding y oldHeight - 1 is also marked light-dirty; with old height 64 that is
				// the chunklet containing y 63.
				if (oldHeight % 16 == 0) _map.GetChunkletData(Chunklet.ToChunkletPosition(pos.X, oldHeight - 1, pos.Z)).SetLightDirty();
			}
			else _lightCalculationService.UpdateLight(LightType.Sky, pos.X, pos.Y, pos.Z, oldLightChunklets);
			_lightCalculationService.UpdateLight(LightType.Block, pos.X, pos.Y, pos.Z, oldLightChunklets);
			var chunklet = _map.GetChunkletData(Chunklet.ToChunkletPosition(pos));

			//Change chunklets
			var chunklets = new List<Vector3i> {chunklet.Position};
			// The rebuild list holds the changed block's chunklet plus each distinct neighbour
			// chunklet, which differ only at chunklet borders.
			for (int i = 0, len = Vector3i.Directions.Length; i < len; i++)
			{
				var neighbourPosition = pos + Vector3i.Directions[i];
				var neighbourChunkletPosition = Chunklet.ToChunkletPosition(neighbourPosition);
				if(!chunklets.Contains(neighbourChunkletPosition)) chunklets.Add(neighbourChunkletPosition);
				var bData = _map.GetBlockData(neighbourPosition.X, neighbourPosition.Y, neighbourPosition.Z);
				// Each neighbour that is not empty and whose id is not 255 gets bit 64 of Data set
				// and is written back through SetBlockLite.
				if(bData.Id == 255 || bData.IsEmpty) continue;
				bData.Data |= 64;
				_map.SetBlockLite(bData, neighbourPosition);
			}

			// Chunklets that will be rebuilt anyway are dropped here, so only the remaining ones
			// are marked light-dirty.
			oldLightChunklets.ExceptWith(chunklets);
			foreach (var oldChunkletPosition in oldLightChunklets)
				_map.GetChunkletData(oldChunkletPosition).SetLightDirty();
			return chunklets;
		}
		
		private List<Vector3i> RemoveBlockProcessing(Vector3i pos, IChunk chunk, Vector3i localPosition)
		{
			CalculatePrecipitationHeightMap(pos, chunk, localPosition, true);

			var oldLightChunklets = new HashSet<Vector3i>();
			var oldHeight = chunk.HeightMap[localPosition.X][localPosition.Z];

			// The height drops only when the removed block was the top of its column: the scan
			// finds the first opaque or fluid block below and sets the height just above it.
			// Example: height 71, a removal at y 70 and the next opaque block at y 64 give height
			// 65 and sky updates for y 70 down to 65.
			if (oldHeight == pos.Y + 1)
			{
				for (var y = pos.Y; y >= 0; y--)
				{
					var bData = _map.GetBlockData(pos.X, y, pos.Z);
					if (!bData.IsTransparent || bData.IsFluid)
					{
						chunk.HeightMap[localPosition.X][localPosition.Z] = (short)(y + 1);
						UpdateHasBlockOnHeightMapFlag(chunk);
						break;
					}
				}
				// Re-read so that the sky loop and the boundary check use the new height.
				oldHeight = chunk.HeightMap[localPosition.X][localPosition.Z];
				for (var y = pos.Y; y >= oldHeight; y--) _lightCalculationService.UpdateLight(LightType.Sky, pos.X, y, pos.Z, oldLightChunklets);
				if (oldHeight % 16 == 0) _map.GetChunkletData(Chunklet.ToChunkletPosition(pos.X, oldHeight - 1, pos.Z)).SetLightDirty();
			}
			else _lightCalculationService.UpdateLight(LightType.Sky, pos.X, pos.Y, pos.Z, oldLightChunklets);
			_lightCalculationService.UpdateLight(LightType.Block, pos.X, pos.Y, pos.Z, oldLightChunklets);
			var chunklet = _map.GetChunkletData(Chunklet.ToChunkletPosition(pos));

			//Change chunklets
			var chunklets = new List<Vector3i> {chunklet.Position};
			// Same neighbour marking and rebuild list as in PutBlockProcessing.
			for (int i = 0; i < Vector3i.Directions.Length; i++)
			{
				var neighbourPosition = pos + Vector3i.Directions[i];
				var bData = _map.GetBlockData(neighbourPosition.X, neighbourPosition.Y, neighbourPosition.Z);

				if (bData.Id != 255 && !bData.IsEmpty)
				{
					bData.Data |= 64;
					_map.SetBlockLite(bData, neighbourPosition);
				}

				var chunkletPosition = Chunklet.ToChunkletPosition(neighbourPosition);
				if(!chunklets.Contains(chunkletPosition)) chunklets.Add(chunkletPosition);
			}
			
			oldLightChunklets.ExceptWith(chunklets);
			foreach (var oldChunkletPosition in oldLightChunklets)
				_map.GetChunkletData(oldChunkletPosition).SetLightDirty();
			return chunklets;
		}

		/// <summary>
		/// Raises HeightMapChanged and refreshes the chunklets' height-map flags, skipping both for
		/// a disposed chunk.
		/// </summary>
		private void UpdateHasBlockOnHeightMapFlag(IChunk chunk)
		{
			if (chunk.IsDisposed) return;
			OnHeightMapChanged();
			chunk.UpdateHasBlockOnHeightMapOnChunklets();
		}
		
		/// <summary>
		/// Buffer for one locked chunk; as a value type, any change must be stored back into
		/// _lockedChunks.
		/// </summary>
		private struct LockedChunkInfo
		{
			public bool Locked;
			public List<BlockInfo> BlockInfoList;
		}

		#region IReleasable

		/// <summary>
		/// Drops pending rebuilds and locks, calls StopAll on the delayed launcher that holds the
		/// timed unlocks, and detaches from the tick; returns null.
		/// </summary>
		public IList<IReleasable> Release()
		{
			lock (_lockObject)
			{
				_chunklets.Clear();
				_lockedChunks.Clear();
			}
			
			_delayedStartLauncher.StopAll();
			_toolsService.TimeController.Tick -= TimeControllerOnTick;
			_processActionService = null;
			return null;
		}

		#endregion
	}
}
