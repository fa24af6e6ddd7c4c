/*
 * Small rabbit that keeps all rabbit behaviour and only shrinks its box to 0.35 by 0.35.
 */
using Planet.Model.Map;

namespace Planet.Model.Entity
{
    public class RabbitChildMob : RabbitMob, IRabbitChildMob
    {
        public RabbitChildMob(IMap map) : base(map)
        {
        }

        public override float Width { get { return 0.35f; } }

        public override float Height { get { return 0.35f; } }
    }
}
