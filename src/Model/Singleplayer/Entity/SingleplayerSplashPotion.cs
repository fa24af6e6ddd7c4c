/*
 * Defines a splash potion projectile that carries an integer Metadata. The value is set at
 * initialization and saved and loaded after the base projectile state. When the potion is
 * destroyed, whether by hitting an entity or by being stuck, it first hands itself to the splash
 * service, then runs the base teardown.
 */
using LibNbt.Tags;
using Planet.Enums;
using Planet.Model.Entity;
using Planet.Model.Map;
using Planet.Service.Singleplayer;
using Planet.Service.Singleplayer.Physics;
using Planet.Service.Tools;
using Planet.Controller.Environment;
using UnityEngine;
using Uniject.Interface;

namespace Planet.Model.Singleplayer.Entity
{
    public class SingleplayerSplashPotion : SingleplayerProjectileEntity, ISingleplayerSplashPotion
    {
        private readonly ISplashService _splashService;

        public SingleplayerSplashPotion(IMap map, IToolsService toolsService, IMovingProjectileEntityComponent movingProjectileEntityComponent, IEntityPhysicsService entityPhysicsService, ISplashService splashService)
            : base(map, toolsService, movingProjectileEntityComponent, entityPhysicsService)
        {
            _splashService = splashService;
        }
        protected override float MaxVelocity
        {
            get { return 2; }
        }
        public override EntityType EntityType
        {
            get { return EntityType.SplashPotion; }
        }
        public int Metadata { get; private set; }

        public override void LoadEntity(NbtCompound entityTag)
        {
            base.LoadEntity(entityTag);
            // Read after the base has already restored and re-shot the projectile.
            Metadata = entityTag.Get<NbtInt>("Metadata").Value;
        }

        public override void WriteEntity(NbtCompound nbtCompound)
        {
            base.WriteEntity(nbtCompound);
            nbtCompound.Tags.Add(new NbtInt("Metadata", Metadata));
        }

        public void Initialize(int metadata, long id, Vector3 position, float yaw, float pich, protocol.pMapEntityType mapEntityType, IEnvironmentController environmentController, bool isStuck = false)
        {
            // The potion always starts in flight, since false is passed to the base as the stuck
            // flag.
            base.Initialize(id, position, yaw, pich, mapEntityType, environmentController, false);
            Metadata = metadata;
        }

        protected override void OnDestroy(bool killed = false)
        {
            // The splash is applied while the potion is still enabled and in place, before the
            // base teardown disables it.
            _splashService.Apply(this);
            base.OnDestroy(killed);
        }
    }
}
