/*
 * Base for mob pack generators. CreateMobPack clears the pack and lets a subclass refill it;
 * callers then step through it with GetMob. For the current mob they call InitMob, which gives it
 * an id and adds it to physics, or ReleaseMob, which returns it to the factory. CurrentIndex is
 * the shared cursor, starting at -1 so the first GetMob yields index 0.
 */
using System;
using System.Collections.Generic;
using Planet.Controller.Environment;
using Planet.Enums;
using Planet.Model.Singleplayer.Entity;
using Planet.Service.Singleplayer.Physics;
using Planet.Tools;
using Planet.Tools.Extensions;
using Uniject.Interface;
using UnityEngine;

namespace Planet.Service.Singleplayer.MobGenerator
{
    public abstract class MobGenerator : IMobGenerator
    {
        protected List<IMob> MobsPack = new List<IMob>();
        protected System.Random Random = new System.Random();
        protected int CurrentIndex;

        protected IEntityPhysicsService EntityPhysicsService;
        protected IEnvironmentController EnvironmentController;
        protected ISingleplayerEntityFactory SingleplayerEntityFactory;

        protected MobGenerator(ISingleplayerEntityFactory singleplayerEntityFactory, IEntityPhysicsService entityPhysicsService)
        {
            SingleplayerEntityFactory = singleplayerEntityFactory;
            EntityPhysicsService = entityPhysicsService;
        }

        public virtual void CreateMobPack(int packSize)
        {
            CurrentIndex = -1;
            MobsPack.Clear();

            CreatePack(packSize);
        }

        public virtual IMob GetMob()
        {
            CurrentIndex++;
            // The cursor advances even past the end, where null is returned.
            return CurrentIndex < MobsPack.Count ? MobsPack[CurrentIndex] : null;
        }

        /// <summary>
        /// Expects a preceding GetMob that returned a mob; the index is not checked here.
        /// </summary>
        public virtual void InitMob(bool isSurvival)
        {
            var entity = MobsPack[CurrentIndex];
            InitializeCurrentMob(isSurvival);
            EntityPhysicsService.AddEntity(entity);
        }

        public void ReleaseMob()
        {
            var mob = MobsPack[CurrentIndex];
            MobsPack.Remove(mob);
            SingleplayerEntityFactory.Release(mob);
            // Stepping back lets the next GetMob reach the mob that shifted into the freed slot.
            // With pack A, B, C and B released, the pack becomes A, C and the next GetMob returns
            // C.
            CurrentIndex--;
        }

        public void SetEnvironmentController(IEnvironmentController environmentController)
        {
            EnvironmentController = environmentController;
        }

        public virtual IList<IReleasable> Release()
        {
            // Drops the physics and environment references; nothing is handed back to release.
            EntityPhysicsService = null;
            EnvironmentController = null;
            return new List<IReleasable>();
        }

        protected abstract void CreatePack(int packSize);

        protected virtual void InitializeCurrentMob(bool isSurvival)
        {
            var mob = MobsPack[CurrentIndex];

            // The mob keeps its position and gets a fresh id and a random whole angle from -180 to
            // 179.
            mob.Initialize(MapEntityIdGenerator.NextId, mob.Position, Random.Next(-180, 180), mob.EntityType.ToPType(), isSurvival);
        }
    }
}
