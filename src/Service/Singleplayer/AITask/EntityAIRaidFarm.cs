/*
 * Sends a mob to a ripe crop (Id 141, metadata 7) and removes it. Path finding is inherited from
 * EntityAIMoveToBlock, which ShouldMoveTo steers by testing the block above each candidate. After
 * the path ends, UpdateTask searches the mob's own column once. A hit starts a two-second eating
 * countdown that removes the crop near its end. StartExecuting and ResetTask apply and remove a +1
 * speed modifier as a pair.
 */
using Planet.Model.Singleplayer.Entity;
using Planet.Model.Singleplayer.Map;
using Planet.Service.Network;
using Planet.Service.Singleplayer.TickBlocksService;
using Planet.Tools.Map;
using Planet.Model.Map;
using Planet.Model.Map.Block;

namespace Planet.Service.Singleplayer.AITask
{
	public class EntityAIRaidFarm : EntityAIMoveToBlock, IEntityAIRaidFarm
	{
		private readonly IBlockDecoratorSet _blockSet;
		private readonly IProcessEventService _processEventService;
		private readonly ITickBlocksService _tickBlocksService;
		private readonly ITileEntityService _tileEntityService;
		/// <summary>
		/// The crop found by the search after the path ends; it is null until found and cleared in
		/// ResetTask.
		/// </summary>
		private Vector3i? _carrotPosition;
		/// <summary>
		/// Ticks left of eating; while it is positive, UpdateTask only counts down and no longer
		/// paths.
		/// </summary>
		private int _eatTicks;
		/// <summary>
		/// Set once the search after the path has run, so ContinueExecuting stops holding the task
		/// when nothing was found.
		/// </summary>
		private bool _searchEnded;

		public EntityAIRaidFarm(
			ITileEntityService tileEntityService,
			IBlockDecoratorSet blockSet,
			ITickBlocksService tickBlocksService,
			IProcessEventService processEventService)
		{
			this._tileEntityService = tileEntityService;
			this._blockSet = blockSet;
			this._tickBlocksService = tickBlocksService;
			this._processEventService = processEventService;
		}

		public override bool ContinueExecuting()
		{
			// Keeps running while eating, and also while no crop is chosen yet, so the mob can
			// search once after its path ends.
			return base.ContinueExecuting() || this._eatTicks > 0 || (this._carrotPosition == null && !this._searchEnded);
		}

		public override void ResetTask()
		{
			// Undoes the Plus(1f) from StartExecuting; the two calls must stay paired or the mob
			// keeps extra speed.
			this.Mob.SpeedModifier.Minus(1f);
			this._carrotPosition = null;
			base.ResetTask();
		}

		public override void StartExecuting()
		{
			this.Mob.SpeedModifier.Plus(1f);
			this._searchEnded = false;
			base.StartExecuting();
		}

		public override void UpdateTask()
		{
			if (this._eatTicks > 0)
			{
				this._eatTicks--;
				// Eating starts at 2 × PerSecond ticks and the crop goes when PerSecond / 5
				// remain. The removal happens once, roughly 1.8 seconds in.
				if (this._eatTicks == TickRate.PerSecond / 5)
				{
					if (this._carrotPosition == null)
					{
						return;
					}

					Vector2i chunkPosition = Chunk.ToChunkPosition(this._carrotPosition.Value);
					Vector3i localPosition = Chunk.ToLocalPosition(this._carrotPosition.Value);
					Vector3i position = this._carrotPosition.Value;
					BlockData blockData = this.Mob.Map.GetBlockData(position);
					BlockDecorator blockDecorator = this._blockSet[blockData.Id];
					// The block is checked again because it may have changed while the mob was
					// eating; otherwise nothing is removed.
					if (blockData.Id == 141 && blockData.Metadata == 0x07)
					{
						this._tileEntityService.Remove(chunkPosition, localPosition);
						this._tickBlocksService.RemoveBlockWithTick(position, true);
						// Block type 0 is written at the crop's position while the old metadata is
						// carried in BlockData.
						BlockInfo blockInfo = new BlockInfo
						{
							BlockData = blockData.Metadata,
							blockType = 0,
							chunkX = (short) chunkPosition.X,
							chunkZ = (short) chunkPosition.Z,
							x = (short) localPosition.X,
							y = (short) localPosition.Y,
							z = (short) localPosition.Z
						};
						this._processEventService.ProcessPutBlockEvent(blockInfo, this.Mob.Id);
					}
				}
			}
			else if (this.Mob.PathNavigate.NoPath())
			{
				// Marked even if no crop is found, so the task can end.
				this._searchEnded = true;
				// Tests y -1, 0 and +1 at the mob's own X and Z; the lowest match wins.
				for (int y = -1; y <= 1; y++)
				{
					Vector3i raidPosition = this.Mob.Position3I + new Vector3i(0, y, 0);
					BlockData raidBlockData = this.Mob.Map.GetBlockData(raidPosition);
					if (raidBlockData.Id == 141 && raidBlockData.Metadata == 0x07)
					{
						this._eatTicks = TickRate.PerSecond * 2;
						this._carrotPosition = raidPosition;
						break;
					}
				}
			}
			else
			{
				// While a path is still active, the base class keeps moving the mob.
				base.UpdateTask();
			}
		}

		protected override bool ShouldMoveTo(Vector3i position)
		{
			// Candidates are the blocks under a ripe crop, so the mob walks onto the crop's
			// supporting block.
			BlockData blockData = this.Mob.Map.GetBlockData(position + Vector3i.Up);
			return blockData.Id == 141 && blockData.Metadata == 0x07;
		}
	}
}
