/*
 * Fills a pack with mobs of a single entity type fixed at construction, leaving handing out and
 * initialization to the MobGenerator base.
 */
namespace Planet.Service.Singleplayer.MobGenerator
{
    using Planet.Enums;

    using Planet.Model.Singleplayer.Entity;

    using Planet.Service.Singleplayer.Physics;

    using UnityEngine;

    public class DefaultMobGenerator : MobGenerator
    {
        private readonly EntityType _type;

        public DefaultMobGenerator(ISingleplayerEntityFactory singleplayerEntityFactory, IEntityPhysicsService entityPhysicsService, EntityType type) : base(singleplayerEntityFactory, entityPhysicsService)
        {
            _type = type;
        }

        protected override void CreatePack(int packSize)
        {
            // A packSize of zero or less leaves the pack empty, so the first GetMob returns null.
            for (var i = 0; i < packSize; i++)
            {
                MobsPack.Add((IMob) SingleplayerEntityFactory.CreateEntity(_type));
            }
        }
    }
}
