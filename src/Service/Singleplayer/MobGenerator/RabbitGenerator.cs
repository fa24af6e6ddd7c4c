/*
 * Builds a rabbit pack of one adult followed by packSize - 1 children, each child given GrowingAge
 * 24000 before it is added.
 */
using Planet.Enums;
using Planet.Model.Singleplayer.Entity;
using Planet.Model.Singleplayer.Entity.Mobs;
using Planet.Service.Singleplayer.Physics;

namespace Planet.Service.Singleplayer.MobGenerator
{
    public class RabbitGenerator : MobGenerator
    {
        public RabbitGenerator(ISingleplayerEntityFactory singleplayerEntityFactory, IEntityPhysicsService entityPhysicsService) : base(singleplayerEntityFactory, entityPhysicsService)
        {
        }

        protected override void CreatePack(int packSize)
        {
            MobsPack.Add((IMob) SingleplayerEntityFactory.CreateEntity(EntityType.Rabbit));

            // With packSize 1 or less the loop never runs and the pack is just the adult; packSize
            // 3 gives an adult and two children.
            for (var i = 0; i < packSize - 1; i++)
            {
                var bunny = (IRabbitChild) SingleplayerEntityFactory.CreateEntity(EntityType.RabbitChild);
                bunny.Age.GrowingAge = 24000;
                MobsPack.Add((IMob) bunny);
            }
        }
    }
}
