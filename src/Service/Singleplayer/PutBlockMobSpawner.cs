/*
 * Spawns mobs when a placed block completes a block pattern. Each pattern checker is asked about
 * the placed position, and every checker that matches spawns its own mob. Its listed blocks are
 * removed, a mob of its type is created at its spawn position with a random angle, and the mob is
 * handed to entity physics. Release passes the checkers on to be released.
 */
using System.Collections.Generic;
using Planet.Model.Map.Block;
using Planet.Model.Singleplayer.Entity;
using Planet.Service.Map;
using Planet.Service.Singleplayer;
using Planet.Service.Singleplayer.Physics;
using Planet.Service.SinglePlayer.MobPatternChecker;
using Planet.Tools;
using Planet.Tools.Map;
using protocol;
using UnityEngine;
using Uniject.Interface;

namespace Planet.Service.SinglePlayer
{
	public class PutBlockMobSpawner : IPutBlockMobSpawner
	{
		private readonly IBlocksProcessService _blocksProcessService;
		private readonly ISingleplayerEntityFactory _singleplayerEntityFactory;
		private readonly IEntityPhysicsService _entityPhysicsService;
		private readonly IMobPatternChecker[] _mobPatternCheckers;

		public PutBlockMobSpawner(IBlocksProcessService blocksProcessService, ISingleplayerEntityFactory singleplayerEntityFactory,
			IEntityPhysicsService entityPhysicsService, IMobPatternChecker[] mobPatternCheckers)
		{
			_blocksProcessService = blocksProcessService;
			_singleplayerEntityFactory = singleplayerEntityFactory;
			_entityPhysicsService = entityPhysicsService;
			_mobPatternCheckers = mobPatternCheckers;
		}

		public void TryToSpawn(Vector3i worldPosition)
		{
			// The loop does not stop at the first match, so two checkers matching the same
			// position each spawn a mob.
			foreach (var entityChecker in _mobPatternCheckers)
			{
				if (entityChecker.Check(worldPosition))
				{
					// The match details are read right after Check returns true, so they describe
					// the match just found.
					CreateEntity(entityChecker.MapEntityType, entityChecker.BlocksForRemove, entityChecker.MobSpawnPosition);
				}
			}
		}

		private void CreateEntity(pMapEntityType type, List<Vector3i> blocksToRemove, Vector3 spawnPosition)
		{
			foreach (Vector3i blockPosition in blocksToRemove)
			{
				// The pattern blocks are cleared before the mob appears, so the mob is never
				// placed among them.
				_blocksProcessService.RemoveBlockData(blockPosition, false, false);
			}
			// The factory result is cast to IMob, so any type a checker reports must produce a
			// mob.
			var entity = (IMob)_singleplayerEntityFactory.CreateEntity(type);
			entity.Initialize(MapEntityIdGenerator.NextId, spawnPosition, MathU.RandomAngle(), type, true);
			_entityPhysicsService.AddEntity(entity);
		}

		public IList<IReleasable> Release()
		{
			var list = new List<IReleasable>();
			// The spawner owns nothing else that needs releasing; only the checkers are returned.
			for (int i = 0; i < _mobPatternCheckers.Length; i++) {
				list.Add(_mobPatternCheckers[i]);
			}

			return list;
		}
	}
}
