/*
 * Builds packs made only of slimes and initializes each one through the ISlime interface. The
 * Initialize call therefore binds to ISlime's members, taking the same values the base generator
 * passes.
 */
using System;
using Planet.Enums;
using Planet.Model.Singleplayer.Entity;
using Planet.Model.Singleplayer.Entity.Mobs;
using Planet.Service.Singleplayer.Physics;
using Planet.Tools.Extensions;

namespace Planet.Service.Singleplayer.MobGenerator
{
    public class SlimeGenerator : MobGenerator
    {
        public SlimeGenerator(ISingleplayerEntityFactory singleplayerEntityFactory, IEntityPhysicsService entityPhysicsService) : base(singleplayerEntityFactory, entityPhysicsService)
        {
        }

        protected override void CreatePack(int packSize)
        {
            for (var i = 0; i < packSize; i++)
            {
                MobsPack.Add((IMob) SingleplayerEntityFactory.CreateEntity(EntityType.Slime));
            }
        }

        protected override void InitializeCurrentMob(bool isSurvival)
        {
            // The cast throws InvalidCastException if the current mob is not an ISlime.
            var mob = (ISlime) MobsPack[CurrentIndex];
            mob.Initialize(MapEntityIdGenerator.NextId, mob.Position, Random.Next(-180, 180), mob.EntityType.ToPType(), isSurvival);
        }
    }
}
