/*
 * Serves as the base for thrown or shot projectiles, whose flight is run by a moving-projectile
 * component. The entity saves that component's velocity, launch point, stuck flag and tick count.
 * On load it re-initializes the component and shoots again from the saved state. When the
 * component reports a hit, the target takes damage from GetDamage, credited to the entity looked
 * up by SourceEntityId, and the projectile destroys itself. A projectile that is stuck is
 * destroyed on its next update instead of moving.
 */
using LibNbt.Tags;
using Planet.Enums;
using Planet.Model.Entity;
using Planet.Model.Map;
using Planet.Service.Singleplayer.Physics;
using Planet.Service.Tools;
using Planet.Tools.Extensions;
using UnityEngine;
using Planet.Controller.Environment;
using Uniject.Interface;

namespace Planet.Model.Singleplayer.Entity
{
    public abstract class SingleplayerProjectileEntity : SingleplayerEntity, ISingleplayerProjectileEntity
    {
        protected readonly IEntityPhysicsService EntityPhysicsService;

        protected SingleplayerProjectileEntity(IMap map, IToolsService toolsService, IMovingProjectileEntityComponent movingProjectileEntityComponent,
            IEntityPhysicsService entityPhysicsService)
            : base(map, toolsService)
        {
            MovingProjectileEntityComponent = movingProjectileEntityComponent;
            EntityPhysicsService = entityPhysicsService;
            // The hit handler stays attached until OnDestroy removes it.
            MovingProjectileEntityComponent.HitEntity += MovingProjectileEntityComponentOnHitEntity;
        }

        /// <summary>
        /// Defaults to arrow damage; subclasses may override it.
        /// </summary>
        protected virtual protocol.pDamageType DamageType
        {
            get
            {
                return protocol.pDamageType.ARROW;
            }
        }

        protected abstract float MaxVelocity { get; }

        public Vector3 InitPos
        {
            // Saved as the launch point, but it returns the component's current position, so a
            // reload restarts flight from where the projectile was.
            get { return MovingProjectileEntityComponent.CurrentPos; }
        }

        public IMovingProjectileEntityComponent MovingProjectileEntityComponent { get; protected set; }

        public long SourceEntityId { get; set; }

        public Vector3 Velocity
        {
            get { return MovingProjectileEntityComponent.CurrentVelocity; }
        }

        public override void LoadEntity(NbtCompound entityTag)
        {
            base.LoadEntity(entityTag);
            // A saved IsStuck of 1 restores the projectile as stuck; any other value restores it
            // in flight.
            MovingProjectileEntityComponent.Initialize(this, MaxVelocity, entityTag.Get<NbtByte>("IsStuck").Value == 1);
            // Flight resumes with the saved velocity and the ticks already flown.
            MovingProjectileEntityComponent.Shoot(entityTag.Get<NbtList>("InitPos").ToVector3(), entityTag.Get<NbtList>("Velocity").ToVector3(), entityTag.Get<NbtFloat>("Ticks").Value);
            SetActive(true);
        }

        public override void WriteEntity(NbtCompound nbtCompound)
        {
            base.WriteEntity(nbtCompound);

            nbtCompound.Tags.Add(new NbtList("Velocity", new[] { Velocity.x, Velocity.y, Velocity.z }.ToNbtList().Tags, NbtTagType.TAG_Compound));
            nbtCompound.Tags.Add(new NbtList("InitPos", new[] { InitPos.x, InitPos.y, InitPos.z }.ToNbtList().Tags, NbtTagType.TAG_Compound));
            nbtCompound.Tags.Add(new NbtByte("IsStuck", (byte) (MovingProjectileEntityComponent.IsStuck ? 1: 0)));
            nbtCompound.Tags.Add(new NbtFloat("Ticks", MovingProjectileEntityComponent.TicksSinceShot));
        }

        public virtual void Initialize(long id, Vector3 position, float yaw, float pich, protocol.pMapEntityType mapEntityType, IEnvironmentController environmentController, bool isStuck = false)
        {
            // The base gets 0 as its angle; the rotation is set below with pitch in x and yaw in
            // y.
            base.Initialize(id, position, 0, mapEntityType);
            MovingProjectileEntityComponent.Initialize(this, MaxVelocity, isStuck);
            Rotation = new Vector3(pich, yaw, 0);
        }

        public void Shoot(Vector3 velocity)
        {
            MovingProjectileEntityComponent.Shoot(velocity);
        }

        protected virtual void MovingProjectileEntityComponentOnHitEntity(ISingleplayerEntity entity)
        {
            var sourceEntity = EntityPhysicsService.GetEntity(SourceEntityId);
            // The shot counts as a player's when the source entity is a player; the damage is 0
            // unless GetDamage is overridden.
            entity.DamageEntity(GetDamage(entity, sourceEntity is Model.Singleplayer.Entity.Player.ISingleplayerPlayer), DamageType, sourceEntity);
            OnDestroy();
        }

        protected virtual int GetDamage(ISingleplayerEntity target, bool playerShooting)
        {
            return 0;
        }

        protected override void OnDestroy(bool killed = false)
        {
            // Disabled before the handler is removed and the base teardown runs, so it takes no
            // further updates.
            Enabled = false;
            MovingProjectileEntityComponent.HitEntity -= MovingProjectileEntityComponentOnHitEntity;
            base.OnDestroy(killed);
        }

        protected override void OnEntityUpdate()
        {
            // A stuck projectile is removed instead of moving.
            if (MovingProjectileEntityComponent.IsStuck)
            {
                OnDestroy();
            }
            else
            {
                MovingProjectileEntityComponent.Move();
                base.OnEntityUpdate();
            }
        }
    }
}
