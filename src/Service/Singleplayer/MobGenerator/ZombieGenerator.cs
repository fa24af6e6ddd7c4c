/*
 * Builds a zombie pack in which each member is independently an adult zombie or, rarely, a baby.
 */
using Planet.Enums;
using Planet.Model.Singleplayer.Entity;
using Planet.Service.Singleplayer.Physics;

namespace Planet.Service.Singleplayer.MobGenerator
{
    public class ZombieGenerator : MobGenerator
    {
        public ZombieGenerator(ISingleplayerEntityFactory singleplayerEntityFactory, IEntityPhysicsService entityPhysicsService) : base(singleplayerEntityFactory, entityPhysicsService)
        {
        }

        protected override void CreatePack(int packSize)
        {
            for (var i = 0; i < packSize; i++)
            {
                // Random.Next(0, 100) yields 0 to 99: values 6 to 99 (94 in 100) give an adult,
                // and 0 to 5 (6 in 100) a baby.
                if (Random.Next(0, 100) > 5)
                {
                    MobsPack.Add((IMob) SingleplayerEntityFactory.CreateEntity(EntityType.Zombie));
                }
                else
                {
                    MobsPack.Add((IMob) SingleplayerEntityFactory.CreateEntity(EntityType.ZombieBaby));
                }
            }
        }
    }
}
