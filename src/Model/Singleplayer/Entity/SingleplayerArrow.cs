/*
 * Handles an arrow projectile that moves until it sticks and deals damage that depends on how it
 * was shot. Its Metadata value, set in Initialize and stored in the entity NBT, applies a status
 * effect to the entity it hits whenever the value is nonzero. A stuck arrow is destroyed after a
 * fixed number of ticks.
 */
using LibNbt.Tags;
using Planet.Controller.Environment;
using Planet.Enums;
using Planet.Model.Entity;
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Model.Singleplayer.StatusEffects;
using Planet.Service.Singleplayer.Physics;
using Planet.Service.Tools;
using protocol;
using System.Collections.Generic;
using UnityEngine;

namespace Planet.Model.Singleplayer.Entity {
	public class SingleplayerArrow : SingleplayerProjectileEntity, ISingleplayerArrow {
		private const int StuckTicks = 500;
		private int _stuckTicks;
		private readonly IStatusEffectService _statusEffectService;

		public SingleplayerArrow(IMap map, IToolsService toolsService, IMovingProjectileEntityComponent movingProjectileEntityComponent, IEntityPhysicsService entityPhysicsService, IStatusEffectService statusEffectService) :
			base(map, toolsService, movingProjectileEntityComponent, entityPhysicsService) {
			_statusEffectService = statusEffectService;
		}

		protected override float MaxVelocity { get { return 3f; } }
		public override float Height { get { return 0.01f; } }
		public override float Width { get { return 0.01f; } }

		public int Metadata { get; private set; }

		public override EntityType EntityType { get { return EntityType.Arrow; } }

		public void Initialize(int metadata, long id, Vector3 position, float yaw, float pich, pMapEntityType mapEntityType, IEnvironmentController environmentController, bool isStuck = false) {
			base.Initialize(id, position, yaw, pich, mapEntityType, environmentController, isStuck);
			Metadata = metadata;
		}

		protected override void MovingProjectileEntityComponentOnHitEntity(ISingleplayerEntity entity) {
			// Nonzero metadata picks one status effect from the service, taking the target's
			// reverse flag into account, and splashes it before the base hit handling runs. The
			// hit entity is treated as living here.
			if(Metadata != 0) {
				var livingEntity = (ILivingEntity) entity;
				var damageType = _statusEffectService.GetEffectType(BlockFactory.ArrowId, Metadata, livingEntity.StatusEffectsFactory.IsReverse);
				livingEntity.ApplySplashStatusEffects(Metadata, 0f, new List<pStatusEffectType> { damageType });
			}
			base.MovingProjectileEntityComponentOnHitEntity(entity);
		}

		protected override int GetDamage(ISingleplayerEntity target, bool playerShooting) {
			// Fast player shots deal 9, or 10 when Random.Range(0, 5) returns 0, which is one time
			// in five. Slower player shots moving faster than 1 deal 6, and otherwise 1. Any other
			// shooter deals 5.
			int damage = 1;
			if(playerShooting) {
				if(MovingProjectileEntityComponent.IsFast) {
					damage = Random.Range(0, 5) == 0 ? 10 : 9;
				} else if(MovingProjectileEntityComponent.CurrentVelocity.magnitude > 1) {
					damage = 6;
				}
			} else {
				damage = 5;
			}
			return damage;
		}

		public override void WriteEntity(NbtCompound nbtCompound) {
			base.WriteEntity(nbtCompound);
			nbtCompound.Tags.Add(new NbtInt("Metadata", Metadata));
		}

		public override void LoadEntity(NbtCompound entityTag) {
			base.LoadEntity(entityTag);
			Metadata = entityTag.Get<NbtInt>("Metadata").Value;
		}

		protected override void OnEntityUpdate() {
			if(MovingProjectileEntityComponent.IsStuck) {
				// The counter is compared before it is incremented, so destruction comes on the
				// 501st stuck update. Movement stops while the arrow is stuck, but the position
				// check still runs every update.
				if(_stuckTicks++ >= StuckTicks) {
					OnDestroy(false);
				}
			} else {
				MovingProjectileEntityComponent.Move();
			}
			CheckPositionChange();
		}
	}
}
