/*
 * An enderman with an empty hand has a 1 in 20 chance per check to pick up a nearby block.
 * UpdateTask picks a random spot within ±2 on each axis. It skips the spot if the block is empty
 * or the enderman can't carry it. Otherwise it stores the block data in BlockInHand and queues a
 * put-block event with type and data 0 at that spot. Initialize(IEnderman) must be called first.
 */
using System;
using Planet.Controller;
using Planet.Enums.Thread;
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Model.Singleplayer.Entity.Mobs;
using Planet.Service.Network;
using Planet.Tools.Map;

namespace Planet.Service.Singleplayer.AITask
{
	public class EntityAITakeBlock : EntityAIBase, IEntityAITakeBlock
	{
		private readonly IProcessEventService _processEventService;
		private IEnderman _enderman;
		private readonly IThreadController _threadController;

		public EntityAITakeBlock(IProcessEventService processEventService, IThreadController threadController)
		{
			this._processEventService = processEventService;
			this._threadController = threadController;
		}

		public override bool ShouldExecute()
		{
			// Range(0, 20) returns 0 to 19, so the chance is 1 in 20 per check.
			return this._enderman.BlockInHand == null && UnityEngine.Random.Range(0, 20) == 0;
		}

		public override void UpdateTask()
		{
			Vector3i position = this.Mob.Position3I +
			                    new Vector3i(UnityEngine.Random.Range(-2, 3), UnityEngine.Random.Range(-2, 3),
				                    UnityEngine.Random.Range(-2, 3));
			if (this.Mob.Map.GetBlockData(position).IsEmpty ||
			    !this._enderman.IsBlockCarriable(this.Mob.Map.GetBlockData(position)))
			{
				return;
			}

			// The hand is filled at once, so from the next check ShouldExecute is false and
			// EntityAIPlaceBlock can take over.
			this._enderman.BlockInHand = this.Mob.Map.GetBlockData(position);
			Vector3i localPosition = Chunk.ToLocalPosition(position);
			Vector3i chunkPosition = Chunklet.ToChunkletPosition(position);
			BlockInfo blockInfo = new BlockInfo
			{
				blockType = 0,
				BlockData = 0,
				chunkX = (short) chunkPosition.X,
				chunkZ = (short) chunkPosition.Z,
				x = (short) localPosition.X,
				y = (short) localPosition.Y,
				z = (short) localPosition.Z
			};
			// Clearing the block runs later through the thread controller; blockInfo is captured
			// by the closure.
			this._threadController.AddTask(
				delegate { this._processEventService.ProcessPutBlockEvent(blockInfo, this.Mob.Id); },
				Priority.Normal, TaskType.Default, false);
		}

		public IEntityAIBase Initialize(IEnderman mob)
		{
			this._enderman = mob;
			return base.Initialize(mob);
		}
	}
}
