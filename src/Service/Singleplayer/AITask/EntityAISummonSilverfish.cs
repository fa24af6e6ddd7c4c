/*
 * Turns nearby blocks with Id 97 into silverfish after a delay. SetSummonDelay arms a 20-tick
 * counter, and ShouldExecute holds while that counter is positive. UpdateTask counts down and, at
 * zero, scans a box around the mob from its centre outward. Each matching block it finds is
 * removed and a silverfish is spawned in its place. SpawnEntity builds each new mob from the
 * factory, positions and initializes it, then registers it with physics.
 */
using System;
using Planet.Model.Singleplayer.Entity;
using Planet.Service.Map;
using Planet.Service.Singleplayer.Physics;
using Planet.Tools.Map;
using protocol;
using Planet.Model.Map;

namespace Planet.Service.Singleplayer.AITask
{
	public class EntityAISummonSilverfish : EntityAIBase, IEntityAISummonSilverfish
	{
		private const int DelayBetweenTrySummonInTick = 20;
		private readonly IBlocksProcessService _blockProcessService;
		private readonly IEntityPhysicsService _entityPhysicsService;
		private readonly ISingleplayerEntityFactory _singleplayerEntityFactory;
		private int _count;
		/// <summary>
		/// Passed to every spawned silverfish in its Initialize call.
		/// </summary>
		private bool _isSurvival;

		public EntityAISummonSilverfish(
			IBlocksProcessService blockProcessService,
			ISingleplayerEntityFactory singleplayerEntityFactory,
			IEntityPhysicsService entityPhysicsService)
		{
			this._blockProcessService = blockProcessService;
			this._singleplayerEntityFactory = singleplayerEntityFactory;
			this._entityPhysicsService = entityPhysicsService;
		}

		public override bool ShouldExecute()
		{
			return this._count > 0;
		}

		public override void UpdateTask()
		{
			// After firing, the counter sits at 0, so ShouldExecute turns false and SetSummonDelay
			// can arm it again.
			--this._count;

			if (this._count <= 0)
			{
				Vector3i mobPosition = this.Mob.Position3I;
				// The offset order is 0, 1, -1, 2, -2, … 5, -5; the next step gives 6 and ends the
				// loop. X and Z use the same pattern up to ±10, so the search is nearest first.
				for (int yDiff = 0; yDiff <= 5 && yDiff >= -5; yDiff = yDiff <= 0 ? 1 - yDiff : -yDiff)
				{
					for (int xDiff = 0; xDiff <= 10 && xDiff >= -10; xDiff = xDiff <= 0 ? 1 - xDiff : -xDiff)
					{
						for (int zDiff = 0; zDiff <= 10 && zDiff >= -10; zDiff = zDiff <= 0 ? 1 - zDiff : -zDiff)
						{
							Vector3i nextBlockPosition = mobPosition + new Vector3i(xDiff, yDiff, zDiff);
							if (this.Mob.Map.GetBlockData(nextBlockPosition).Id == 97)
							{
								this._blockProcessService.RemoveBlockData(nextBlockPosition, false, true);
								this.SpawnEntity(pMapEntityType.BlockEntitySilverfish, nextBlockPosition);
								if (UnityEngine.Random.Range(0, 1) == 1)
								{
									return;
								}
							}
						}
					}
				}
			}
		}

		public IEntityAIBase Initialize(IMob mob, bool isSurvival)
		{
			this._isSurvival = isSurvival;
			return base.Initialize(mob);
		}

		public void SetSummonDelay()
		{
			// Calls made while a countdown is running do not restart it.
			if (this._count == 0)
			{
				this._count = EntityAISummonSilverfish.DelayBetweenTrySummonInTick;
			}
		}

		private void SpawnEntity(pMapEntityType entityType, Vector3i position)
		{
			IMob mob = (IMob) this._singleplayerEntityFactory.CreateEntity(entityType);
			// The silverfish is placed at the block's integer corner coordinates.
			UnityEngine.Vector3 unityPosition = new UnityEngine.Vector3(position.X, position.Y, position.Z);
			mob.SetPositionAndBounds(unityPosition);
			mob.Initialize(MapEntityIdGenerator.NextId, unityPosition, UnityEngine.MathU.RandomAngle(), entityType,
				this._isSurvival);
			this._entityPhysicsService.AddEntity(mob);
		}
	}
}
