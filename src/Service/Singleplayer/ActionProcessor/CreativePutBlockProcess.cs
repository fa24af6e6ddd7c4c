/*
 * Places or removes a block in creative mode from a put-block action. Process decodes the chunk,
 * block type and in-chunk position, and returns that chunk as changed. A removal starts at once,
 * while the follow-up work is queued for the main thread. Release sets Initialized to false so
 * that queued tasks running afterwards do nothing.
 */
using System.Collections.Generic;
using Planet.Controller;
using Planet.Enums.Thread;
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Model.Network.Protobuf.Elements;
using Planet.Service.Network;
using Planet.Service.SinglePlayer;
using Planet.Service.SinglePlayer.CheckNeighborService;
using Planet.Tools.Map;
using protocol;
using Uniject.Interface;

namespace Planet.Service.Singleplayer.ActionProcessor
{
	public class CreativePutBlockProcess : BaseActionProcess
	{
		protected ISingleplayerPutBlockService PutBlockService;
		protected readonly IThreadController ThreadController;
		protected readonly ICheckNeighborService CheckNeighborService;
		protected readonly IMap Map;
		protected bool Initialized;

		public CreativePutBlockProcess(IProcessEventService processEventService, ISingleplayerPutBlockService putBlockService, IMap map, IThreadController threadController,
			ICheckNeighborService checkNeighborService) : base(processEventService)
		{
			PutBlockService = putBlockService;
			ThreadController = threadController;
			CheckNeighborService = checkNeighborService;
			Map = map;
			Initialized = true;
		}

		public override List<Vector2i> Process(ProtoAction action)
		{
			var msg = action.Msg.put_block_action;
			var chunkPos = new Vector2i(msg.chunk_position.x, msg.chunk_position.z);
			// When the chunk is not loaded, this returns null before any decoding.
			if (!Map.IsChunkPresent(chunkPos)) return null;
			var itemId = TDLBlockParser.ExtractType(msg.block_tdl);
			var localPos = TDLBlockParser.ExtractPosition(msg.block_index);
			ProcessWithExtractedData(itemId, chunkPos, localPos);
			return new List<Vector2i> {chunkPos};
		}

		protected virtual void ProcessWithExtractedData(byte itemId, Vector2i chunkPos, Vector3i localPos)
		{
			var blockWorldPosition = Chunk.ToWorldPosition(chunkPos, localPos);
			// Type 0 means removal: the block is removed with a tick on the calling thread before
			// anything is queued.
			var isRemove = itemId == 0;
			if (isRemove)
			{
				PutBlockService.RemoveBlockWithTick(blockWorldPosition, true);
			}
			ThreadController.AddTaskToMainThread(() =>
			{
				// Skips the work when Release has already run, because PutBlockService is then
				// null.
				if (!Initialized)
				{
					return;
				}
				if(isRemove)
				{
					PutBlockService.CheckFallingBlocks(blockWorldPosition);
				} else
				{
					PutBlockService.PutBlock(chunkPos, localPos, itemId);
					CheckNeighborService.NotifyNeighbor(Chunk.ToWorldPosition(chunkPos, localPos));
				}
			}, false, TaskType.RebuildMap);
		}

		public override IList<IReleasable> Release()
		{
			// Initialized is cleared before PutBlockService is nulled, so any queued task that
			// runs later returns early.
			Initialized = false;
			ThreadController.Clear();
			var releasables = base.Release();
			releasables.Add(PutBlockService);
			PutBlockService = null;
			return releasables;
		}
	}
}
