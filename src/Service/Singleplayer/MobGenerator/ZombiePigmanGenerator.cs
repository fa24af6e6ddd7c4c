/*
 * Builds a zombie pigman pack in which each member is independently an adult or, rarely, a baby.
 */
using Planet.Enums;
using Planet.Model.Singleplayer.Entity;
using Planet.Service.Singleplayer.Physics;

namespace Planet.Service.Singleplayer.MobGenerator
{
    public class ZombiePigmanGenerator : MobGenerator
    {
        public ZombiePigmanGenerator(ISingleplayerEntityFactory singleplayerEntityFactory, IEntityPhysicsService entityPhysicsService) : base(singleplayerEntityFactory, entityPhysicsService)
        {
        }

        protected override void CreatePack(int packSize)
        {
            for (var i = 0; i < packSize; i++)
            {
                // Random.Next(0, 100) yields 0 to 99: values 6 to 99 (94 in 100) give an adult
                // pigman, and 0 to 5 (6 in 100) a baby.
                if (Random.Next(0, 100) > 5)
                {
                    MobsPack.Add((IMob) SingleplayerEntityFactory.CreateEntity(EntityType.ZombiePigman));
                }
                else
                {
                    MobsPack.Add((IMob) SingleplayerEntityFactory.CreateEntity(EntityType.ZombiePigmanBaby));
                }
            }
        }
    }
}
