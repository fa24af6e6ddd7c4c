/*
 * Lets an enderman drop its carried block somewhere near itself. ShouldExecute fires rarely and
 * only while a block is held. UpdateTask picks a nearby column, takes the column's height-map
 * value as the placement Y, empties the hand and queues a put-block event on the thread
 * controller. Initialize(IEnderman) must be used so the carried block is reachable.
 */
using System;
using Planet.Controller;
using Planet.Enums.Thread;
using Planet.Model.Map.Block;
using Planet.Model.Singleplayer.Entity.Mobs;
using Planet.Service.Network;
using Planet.Tools.Map;
using Planet.Model.Map;

namespace Planet.Service.Singleplayer.AITask
{
	public class EntityAIPlaceBlock : EntityAIBase, IEntityAIPlaceBlock
	{
		private readonly IProcessEventService _processEventService;
		private readonly IThreadController _threadController;
		private IEnderman _enderman;

		public EntityAIPlaceBlock(IProcessEventService processEventService, IThreadController threadController)
		{
			this._processEventService = processEventService;
			this._threadController = threadController;
		}

		public override bool ShouldExecute()
		{
			// Range(0, 2000) on ints returns 0 to 1999, so the chance is 1 in 2000 per check.
			return this._enderman.BlockInHand != null && UnityEngine.Random.Range(0, 2000) == 0;
		}

		public override void UpdateTask()
		{
			// Each Range(-2, 3) yields -2 to 2, so the picked spot lies in a 5×5×5 cube centred on
			// the mob.
			Vector3i position = this.Mob.Position3I + new Vector3i(UnityEngine.Random.Range(-2, 3), UnityEngine.Random.Range(-2, 3), UnityEngine.Random.Range(-2, 3));
			Vector2i chunkPosition = Chunk.ToChunkPosition(position);
			Vector3i localPosition = Chunk.ToLocalPosition(position);
			// When both the held block and the block under the picked spot have Id 2, the tick
			// ends and the block stays in hand.
			if (this._enderman.BlockInHand.Value.Id == 2 && this.Mob.Map.GetBlockData(position + Vector3i.Down).Id == 2)
			{
				return;
			}

			IChunk chunk = this.Mob.Map.GetChunk(chunkPosition);
			// The random vertical offset is dropped here; the block goes to the column's
			// height-map value.
			short y = chunk.HeightMap[localPosition.X][localPosition.Z];
			BlockInfo blockInfo = new BlockInfo
			{
				blockType = this._enderman.BlockInHand.Value.Id,
				BlockData = this._enderman.BlockInHand.Value.Metadata,
				chunkX = (short)chunkPosition.X,
				chunkZ = (short)chunkPosition.Z,
				x = (short)localPosition.X,
				z = (short)localPosition.Z,
				y = y
			};
			// The hand is cleared before the queued task runs, so ShouldExecute already sees an
			// empty hand. The closure keeps its own copy of blockInfo.
			this._enderman.BlockInHand = null;
			// The event runs later through the thread controller at normal priority, not inline in
			// this tick.
			this._threadController.AddTask(
				delegate
				{
					this._processEventService.ProcessPutBlockEvent(blockInfo, this.Mob.Id);
				}, Priority.Normal, TaskType.Default, false);
		}

		public IEntityAIBase Initialize(IEnderman mob)
		{
			this._enderman = mob;
			return base.Initialize(mob);
		}
	}
}
