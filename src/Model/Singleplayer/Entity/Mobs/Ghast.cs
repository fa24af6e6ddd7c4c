/*
 * Flying hostile mob that shoots fireballs and is unhurt by explosions. Initialize replaces the
 * movement helper with a ghast-specific one after base initialization. The creative task set only
 * flies randomly and looks around. The survival set also adds a fireball attack task and targets
 * the nearest player. AttackEntityWithRangedAttack asks the physics service for a fireball entity
 * aimed at the target and plays the arm swing animation.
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
    public class Ghast : EntityFlying, IGhast, IRangedAttackMob
    {
        private readonly IMobAITaskFactory _mobAiTaskFactory;
        
        private readonly IEntityPhysicsService _entityPhysicsService;

        /// <summary>
        /// Two task factories are received. The first goes to the base class, and the second is the
        /// one stored and used for the AI tasks here.
        /// </summary>
        public Ghast(IMap map, IToolsService toolsService, IMobAITaskFactory mobAiTaskFactory, ILivingEntityCompositor compositor, 
            IEntityPhysicsService entityPhysicsService, IMobAITaskFactory mobAiTaskFactory1) : base(map, toolsService, mobAiTaskFactory, compositor)
        {
            _entityPhysicsService = entityPhysicsService;
            _mobAiTaskFactory = mobAiTaskFactory1;
        }

        protected override List<Drop> Drops => new List<Drop> { new Drop(new ItemKey(289, 0), 50, 2), new Drop(new ItemKey(370, 0), 50, 1) };

        public override float MaxHealth => 10;
        public override bool IsAiEnabled => true;
        public override EntityType EntityType => EntityType.Ghast;

        public override void Initialize(long id, Vector3 position, float rotation, pMapEntityType mapEntityType, bool isSurvival)
        {
            base.Initialize(id, position, rotation, mapEntityType, isSurvival);
            // Assigned after base.Initialize, so any helper set up by the base class is replaced.
            this.MoveHelper = new MoveGhastHelper(this);
        }

        public override void DamageEntity(float damage, pDamageType type, ISingleplayerEntity source = null)
        {
            // Explosion damage is dropped before reaching the base class. Every other damage type
            // is handled normally.
            if (type == pDamageType.Explosion)
                return;
            base.DamageEntity(damage, type, source);
        }

        protected override void InitCreativeAI()
        {
            Tasks.AddTask(5, this._mobAiTaskFactory.CreateGhastAIRandomFly().Initialize(this));
            Tasks.AddTask(7, this._mobAiTaskFactory.CreateGhastAILookAround().Initialize(this));
        }

        protected override void InitSurvivalAI()
        {
            Tasks.AddTask(5, this._mobAiTaskFactory.CreateGhastAIRandomFly().Initialize(this));
            Tasks.AddTask(7, this._mobAiTaskFactory.CreateGhastAILookAround().Initialize(this));
            // Shares priority 7 with look-around.
            Tasks.AddTask(7, this._mobAiTaskFactory.CreateGhastAIFireballAttack().Initialize(this));
            TargetTasks.AddTask(1, this._mobAiTaskFactory.CreateEntityAINearestAttackableTarget().Initialize(this, typeof(ISingleplayerPlayer), 16, 0, true));
        }

        public void AttackEntityWithRangedAttack(ISingleplayerEntity livingEntity)
        {
            // For example, with Position (0, 10, 0) and the target at (3, 10, 4), dif is (3, 0, 4)
            // and direction is (0.6, 0, 0.8). The fireball then spawns at (0.3, 10 + 0.8 * Height,
            // 0.4).
            UnityEngine.Vector3 dif = livingEntity.Position - Position;
            UnityEngine.Vector3 direction = dif.normalized;
            UnityEngine.Quaternion lookAtRotation = UnityEngine.Quaternion.LookRotation(dif);
            UnityEngine.Vector3 position = Position + (UnityEngine.Vector3.up * Height * 0.8F) + (dif.normalized * 0.5F);
            // The pitch and yaw come from the look rotation's Euler angles, and Id is passed as
            // the shooter.
            _entityPhysicsService.CreateThrowingEntity(EntityType.GhastFireball, position,
                direction, lookAtRotation.eulerAngles.x, lookAtRotation.eulerAngles.y,
                Id, false);
            SetAnimation(pMobAnimation.ArmSwing);
        }
    }
}
