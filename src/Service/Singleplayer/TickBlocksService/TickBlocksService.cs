/*
 * Runs a background thread that ticks dynamic blocks, such as flowing water and lava, about every
 * 250 ms. Block behaviours are registered by id. Positions are subscribed with AddBlockWithTick,
 * and each behaviour returns the positions it changed. These positions go to ChangeBlockChunks
 * listeners and are re-evaluated after the pass. A chunk index lets a whole chunk's entries be
 * dropped at once. Start may run only once because the thread object is created once; Stop wakes
 * the thread so it can exit.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Model.Singleplayer.Map;
using Planet.Tools;
using Planet.Tools.Map;
using Uniject.Interface;
using UnityEngine;

namespace Planet.Service.Singleplayer.TickBlocksService
{
	public class TickBlocksService : ITickBlocksService
	{
		#region Constants and Fields

		private const int TickBlockDelayMilliseconds = 250;

		/// <summary>
		/// This is a plain dictionary filled by RegisterDynamicBlock. Registering the same id twice
		/// throws.
		/// </summary>
		private readonly Dictionary<int, IBlockDynamic> _blockDynamicsDict;

		private readonly ConcurrentDictionary<Vector3i, IBlockDynamic> _blocksWithTick;

		/// <summary>
		/// Positions are appended on every subscribe and are not removed by RemoveBlockWithTick. A
		/// list may repeat a position or hold one that no longer ticks; clearing tolerates this.
		/// </summary>
		private readonly ConcurrentDictionary<Vector2i, List<Vector3i>> _blocksWithTickOnChunks;

		private readonly IMap _map;

		private readonly AutoResetEvent _threadEvent;

		private readonly Thread _tickBlockThread;

		/// <summary>
		/// Only the tick thread uses this list.
		/// </summary>
		private readonly List<Vector3i> _newBlockPositions;

		/// <summary>
		/// Maps still liquids to their flowing ids so that a change next to them wakes them up.
		/// </summary>
		private readonly Dictionary<byte, byte> _staticDynamicBlocksMap;

		private bool _enabled;

		private bool _isSurvival;

		#endregion

		#region Constructors and Destructors

		public TickBlocksService(IMap map)
		{
			_blockDynamicsDict = new Dictionary<int, IBlockDynamic>();
			_blocksWithTick = new ConcurrentDictionary<Vector3i, IBlockDynamic>();
			_blocksWithTickOnChunks = new ConcurrentDictionary<Vector2i, List<Vector3i>>();
			_threadEvent = new AutoResetEvent(false);
			_newBlockPositions = new List<Vector3i>();
			_staticDynamicBlocksMap = new Dictionary<byte, byte>
			{
				{ BlockFactory.StillWaterId, BlockFactory.WaterId },
				{ BlockFactory.StillLavaId, BlockFactory.LavaId }
			};

			_tickBlockThread = new Thread(TickBlockProcess)
			{
				Priority = System.Threading.ThreadPriority.AboveNormal,
				IsBackground = true
			};
			_map = map;
		}

		public event Action<IEnumerable<Vector3i>> ChangeBlockChunks;

		#endregion

		#region Public Methods

		public IList<IReleasable> Release()
		{
			Stop();
			_blocksWithTickOnChunks.Clear();
			_blocksWithTick.Clear();
			if (_tickBlockThread.IsAlive)
			{
				_tickBlockThread.Abort();
			}
			return null;
		}

		public void RegisterDynamicBlock(byte id, IBlockDynamic block)
		{
			_blockDynamicsDict.Add(id, block);
		}

		public void AddBlockWithTick(Vector3i position, bool updateNearBlocks = true)
		{
			if (updateNearBlocks)
			{
				UpdateNearBlocks(position);
			}

			BlockData blockData = _map.GetBlockData(position);

			// Air ends any ticking at this position.
			if (blockData.IsEmpty)
			{
				RemoveBlockWithTick(position);
				return;
			}

			IBlockDynamic blockDynamic = GetDynamicBlock(blockData.Id);

			if (blockDynamic != null)
			{
				// A different behaviour type replaces the entry. The same type keeps the existing
				// entry, because the add below is skipped.
				if (_blocksWithTick.ContainsKey(position) && blockDynamic.GetType() != _blocksWithTick[position].GetType())
				{
					RemoveBlockWithTick(position);
				}
				SubscribeBlockWithTick(position, blockDynamic);
			}
			else if (_blocksWithTick.ContainsKey(position))
			{
				RemoveBlockWithTick(position);
			}
		}

		private void SubscribeBlockWithTick(Vector3i position, IBlockDynamic block)
		{
			if (block == null)
			{
				RemoveBlockWithTick(position);
				return;
			}
			if (!_blocksWithTick.ContainsKey(position))
			{
				_blocksWithTick.TryAdd(position, block);
			}

			Vector2i chunkPosition = Chunk.ToChunkPosition(position);
			List<Vector3i> chunkBlocks = _blocksWithTickOnChunks.GetOrAdd(chunkPosition, key => new List<Vector3i>());
			// The lock guards each list, because the tick thread and callers may add at the same
			// time.
			lock (chunkBlocks)
			{
				chunkBlocks.Add(position);
			}
		}

		public void AddBlockWithTick(Vector3i position, int id)
		{
			IBlockDynamic blockDynamic = GetDynamicBlock(id);

			if (blockDynamic != null)
			{
				// This overload always replaces an existing entry, even if its type is the same.
				if (_blocksWithTick.ContainsKey(position))
				{
					RemoveBlockWithTick(position);
				}
				SubscribeBlockWithTick(position, blockDynamic);
			}
		}

		public void ClearBlocksWithTickOnChunk(Vector2i position)
		{
			List<Vector3i> blockPositions;

			bool isPresent = _blocksWithTickOnChunks.TryGetValue(position, out blockPositions);

			if (isPresent == false)
			{
				return;
			}

			lock (blockPositions)
			{
				for (int i = 0; i < blockPositions.Count; i++)
				{
					IBlockDynamic blockDynamic;
					// TryRemove ignores positions that were already removed.
					_blocksWithTick.TryRemove(blockPositions[i], out blockDynamic);
				}
			}
			
			List<Vector3i> temp;
			_blocksWithTickOnChunks.TryRemove(position, out temp);
		}

		public void RemoveBlockWithTick(Vector3i position, bool updateNearBlocks = false)
		{
			if (updateNearBlocks)
			{
				UpdateNearBlocks(position);
			}

			if (_blocksWithTick.ContainsKey(position))
			{
				IBlockDynamic temp;
				_blocksWithTick.TryRemove(position, out temp);
			}
		}

		public void UpdateNearBlocks(Vector3i position)
		{
			for (int i = 0; i < Vector3i.Directions.Length; i++)
			{				
				Vector3i neighborPosition = position + Vector3i.Directions[i];
				BlockData neighborBlockData = _map.GetBlockData(neighborPosition);
				byte dynamicBlockId;

				// Only still water or lava neighbours are changed.
				if (!_staticDynamicBlocksMap.TryGetValue(neighborBlockData.Id, out dynamicBlockId))
				{
					continue;
				}

				// Data and light values are kept, and only the id becomes the flowing one.
				BlockData dynamicBlockData = new BlockData(dynamicBlockId, neighborBlockData.Data, neighborBlockData.SkyLight, neighborBlockData.BlockLight);
				_map.SetBlockData(dynamicBlockData, neighborPosition);
				// If no behaviour is registered for the flowing id, the subscribe call removes the
				// position.
				SubscribeBlockWithTick(neighborPosition, GetDynamicBlock(dynamicBlockId));
			}
		}

		public void Start(bool isSurvival)
		{
			_isSurvival = isSurvival;
			_enabled = true;
			_tickBlockThread.Start();
		}

		public void Stop()
		{
			_enabled = false;
			// Wakes the thread from its wait so it sees _enabled is false without waiting the full
			// delay.
			_threadEvent.Set();
		}

		private IBlockDynamic GetDynamicBlock(int id)
		{
			IBlockDynamic result;
			_blockDynamicsDict.TryGetValue(id, out result);
			return result;
		}

		private void OnChangeBlockChunks(IEnumerable<Vector3i> changedPositions)
		{
			if (ChangeBlockChunks != null)
			{
				ChangeBlockChunks(changedPositions);
			}
		}

		#endregion

		#region Methods

		private void TickBlockProcess()
		{
			var stopwatch = new Stopwatch();
			while (_enabled)
			{
				stopwatch.Reset();
				stopwatch.Start();
				try
				{
					TickProcess();
				}
				catch (Exception ex)
				{
					// Errors are logged so that one failed pass does not end the thread.
					SLogger.LogError(SLogger.LogComponents.Errors, ex.ToString());
				}
				stopwatch.Stop();

				// A pass that took 90 ms waits 160 ms. A pass that took 300 ms waits 0 ms.
				int delay = MathU.Max(0, TickBlockDelayMilliseconds - (int)stopwatch.ElapsedMilliseconds);
				_threadEvent.WaitOne(delay);
			}
		}

		private void TickProcess()
		{
			_newBlockPositions.Clear();

			// A ConcurrentDictionary can be enumerated while other threads add or remove entries.
			foreach (KeyValuePair<Vector3i, IBlockDynamic> blockWithTick in _blocksWithTick)
			{
				if (blockWithTick.Value == null)
				{
					continue;
				}

				IEnumerable<Vector3i> changedPositions = blockWithTick.Value.UpdateTick(blockWithTick.Key, _isSurvival);

				if (changedPositions != null)
				{
					_newBlockPositions.AddRange(changedPositions);
					OnChangeBlockChunks(changedPositions);
				}
			}

			// Changed positions are re-evaluated after the whole pass, without touching their
			// neighbours.
			for (int i = 0; i < _newBlockPositions.Count; i++)
			{
				AddBlockWithTick(_newBlockPositions[i], false);
			}
		}

		#endregion
	}
}
