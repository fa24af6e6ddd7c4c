/*
 * Blaze: an aggressive, AI-driven mob that is 1.8 tall and 0.6 wide, has 9 health and fires
 * fireballs through the physics service. Mob.GetLoot rolls its fixed drop tables. The creative AI
 * only wanders, watches players and idles. The survival AI adds the fireball attack task and
 * target selection for an attacker or the nearest player within 16.
 */
using System.Collections.Generic;
using Planet.Enums;
using Planet.Model.Map;
using Planet.Model.Singleplayer.Entity.Player;
using Planet.Service.Singleplayer;
using Planet.Service.Singleplayer.AITask;
using Planet.Service.Singleplayer.Components;
using Planet.Service.Singleplayer.Physics;
using Planet.Service.Tools;
using protocol;
using UnityEngine;

namespace Planet.Model.Singleplayer.Entity.Mobs
{
	public class Blaze : AggresiveMob, IBlaze
	{
		/// <summary>
		/// Each of these three entries is rolled separately on death.
		/// </summary>
		private static readonly List<Drop> DropCache = new List<Drop>
		{
			new Drop(new ItemKey(348, 0), 5f, 3),
			new Drop(new ItemKey(369, 0), 5f, 1),
			new Drop(new ItemKey(372, 0), 5f, 1)
		};

		/// <summary>
		/// GetLoot picks one of these nine entries uniformly when rare drops are allowed.
		/// </summary>
		private static readonly List<Drop> RareDropCache = new List<Drop>
		{
			new Drop(new ItemKey(265, 0)),
			new Drop(new ItemKey(391, 0)),
			new Drop(new ItemKey(392, 0)),
			new Drop(new ItemKey(370, 0)),
			new Drop(new ItemKey(378, 0)),
			new Drop(new ItemKey(349, 0)),
			new Drop(new ItemKey(349, 1)),
			new Drop(new ItemKey(349, 2)),
			new Drop(new ItemKey(349, 3))
		};

		private readonly IEntityPhysicsService _entityPhysicsService;
		private readonly IMobAITaskFactory _mobAiTaskFactory;

		public Blaze(IMap map, IToolsService toolsService, IMobAITaskFactory mobAiTaskFactory, ILivingEntityCompositor compositor, IEntityPhysicsService entityPhysicsService)
			: base(map, toolsService, mobAiTaskFactory, compositor)
		{
			_mobAiTaskFactory = mobAiTaskFactory;
			_entityPhysicsService = entityPhysicsService;
		}

		protected override List<Drop> Drops
		{
			get { return DropCache; }
		}

		protected override List<Drop> RareDrops
		{
			get { return RareDropCache; }
		}

		public override float Height
		{
			get { return 1.8f; }
		}

		public override float Width
		{
			get { return 0.6f; }
		}

		public override float MaxHealth
		{
			get { return 9f; }
		}

		public override bool IsAiEnabled
		{
			get { return true; }
		}

		public override EntityType EntityType
		{
			get { return EntityType.Blaze; }
		}

		public void AttackEntityWithRangedAttack(ISingleplayerEntity livingEntity)
		{
			// Each axis of the aim is jittered by ±10%.
			Vector3 direction = livingEntity.Position - Position;
			direction.x *= UnityEngine.Random.Range(0.9f, 1.1f);
			direction.y *= UnityEngine.Random.Range(0.9f, 1.1f);
			direction.z *= UnityEngine.Random.Range(0.9f, 1.1f);

			// The aim is blended 25% toward a random rotation to spread the shots.
			Quaternion rotation = Quaternion.Lerp(Quaternion.LookRotation(direction.normalized), UnityEngine.Random.rotation, 0.25f);
			Vector3 motion = rotation * Vector3.forward;
			// The shot starts at 80% of the height (1.44 above the feet) and 0.5 toward the
			// target, and the shooter's Id is passed as the owner.
			Vector3 position = Position + Vector3.up * Height * 0.8f + direction.normalized * 0.5f;

			_entityPhysicsService.CreateThrowingEntity(EntityType.Fireball, position, motion, rotation.eulerAngles.x, rotation.eulerAngles.y, Id, false);

			// The animation is reset to idle after each shot.
			SetAnimation(pMobAnimation.IdleAnimation);
		}

		public override int GetMaxRequiredSpawnLight()
		{
			// This lowers the maximum spawn light from Mob's 15 to 11; the minimum stays at 9.
			return 11;
		}

		protected override void InitCreativeAI()
		{
			Tasks.AddTask(7, _mobAiTaskFactory.CreateEntityAIWander().Initialize(this, 10.0f));
			Tasks.AddTask(8, _mobAiTaskFactory.CreateEntityAIWatchClosest().Initialize(this, typeof(SurvivalSingleplayerPlayer), 8.0f));
			Tasks.AddTask(8, _mobAiTaskFactory.CreateEntityAILookIdle().Initialize(this));
		}

		protected override void InitSurvivalAI()
		{
			// This adds the same wandering and watching tasks as creative mode, plus the fireball
			// attack at priority 4. Target tasks choose an attacker first (1) and otherwise the
			// nearest player within 16 (2).
			Tasks.AddTask(4, _mobAiTaskFactory.CreateBlazeAIFireballAttack().Initialize(this));
			Tasks.AddTask(7, _mobAiTaskFactory.CreateEntityAIWander().Initialize(this, 10.0f));
			Tasks.AddTask(8, _mobAiTaskFactory.CreateEntityAIWatchClosest().Initialize(this, typeof(SurvivalSingleplayerPlayer), 8.0f));
			Tasks.AddTask(8, _mobAiTaskFactory.CreateEntityAILookIdle().Initialize(this));
			TargetTasks.AddTask(1, _mobAiTaskFactory.CreateEntityAIHurtByTarget().Initialize(this, false));
			TargetTasks.AddTask(2, _mobAiTaskFactory.CreateEntityAINearestAttackableTarget().Initialize((IMob)this, typeof(ISingleplayerPlayer), 16.0f, 0, true));
		}
	}
}
