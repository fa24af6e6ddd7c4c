/*
 * Applies a splash potion's status effects to living entities near it, and then sends one splash
 * event for clients. Apply grows the potion's box, gathers the living entities inside it plus the
 * player if the box reaches them, and gives each entity its effect using its distance from the
 * potion. Release drops the service references and returns an empty list.
 */
using System.Collections.Generic;
using Planet.Model.Map;
using Planet.Model.Singleplayer.Entity;
using Planet.Model.Singleplayer.Entity.Player;
using Planet.Model.Singleplayer.StatusEffects;
using protocol;
using Planet.Service.Network;
using Planet.Service.Singleplayer.Physics;
using UnityEngine;
using Uniject.Interface;

namespace Planet.Service.Singleplayer
{
	public class SplashService : ISplashService
	{
		public const float MaxDist = 4.0f;

		private IEntityPhysicsService _entityPhysicsService;

		private readonly ISingleplayerPlayerHolder _singleplayerPlayerHolder;

		private IProcessEventService _processEventService;

		private IStatusEffectService _statusEffectService;

		public SplashService(ISingleplayerPlayerHolder singleplayerPlayerHolder, IProcessEventService processEventService,
			IEntityPhysicsService entityPhysicsService, IStatusEffectService statusEffectService)
		{
			_singleplayerPlayerHolder = singleplayerPlayerHolder;
			_processEventService = processEventService;
			_entityPhysicsService = entityPhysicsService;
			_statusEffectService = statusEffectService;
		}

		public void Apply(ISingleplayerSplashPotion potion)
		{
			// Grows the box by 4 units on each side of each axis.
			AABB aabb = potion.BoundingBox.Expand(MaxDist, MaxDist, MaxDist);
			List<ISingleplayerEntity> nearestEntities = _entityPhysicsService.GetEntitiesWithinAABB(typeof(ILivingEntity), aabb, false);
			// The player is tested against the same box on its own and appended when it overlaps.
			if (aabb.IntersectWith(_singleplayerPlayerHolder.Player.BoundingBox))
			{
				nearestEntities.Add(_singleplayerPlayerHolder.Player);
			}
			foreach (ISingleplayerEntity nearestEntity in nearestEntities)
			{
				// This is the distance between centres, not a strength. An entity 3 units away
				// gets 3.
				float intensity = (nearestEntity.Position - potion.Position).magnitude;
				var livingEntity = nearestEntity as ILivingEntity;
				if (livingEntity != null)
				{
					livingEntity.ApplySplashStatusEffects(potion.Metadata, intensity, new List<pStatusEffectType>()
					{
						_statusEffectService.GetEffectType(438, potion.Metadata, livingEntity.StatusEffectsFactory.IsReverse)
					});
				}

			}

			// The event carries the chunk coordinates and the position inside that chunk.
			_processEventService.ProcessSplashEvent(EventServiceFactory.CreateSplashEvent(potion.Metadata, Chunk.ToChunkPosition(potion.Position3I), Chunk.ToLocalPosition(potion.Position)));
		}

		public IList<IReleasable> Release()
		{
			_processEventService = null;

			_entityPhysicsService = null;

			_statusEffectService = null;

			// No child releasables, so the list is empty.
			return new List<IReleasable>();
		}
	}
}
