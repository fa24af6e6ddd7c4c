/*
 * Models a lightning entity that lasts a fixed handful of updates and then removes itself.
 */
using protocol;
using Planet.Enums;
using Planet.Model.Map;
using Planet.Service.Tools;

namespace Planet.Model.Singleplayer.Entity
{
    public class SingleplayerLightning : SingleplayerEntity, ISingleplayerLightning
    {
        public const int TTL = 5;

        public SingleplayerLightning(IMap map, IToolsService toolsService) : base(map, toolsService)
        {
        }

        #region overrides of SingleplayerEntity

        public override EntityType EntityType { get { return EntityType.Lightning; } }

        /// <summary>
        /// The post-increment lets counts 0 through TTL (5) pass, so six updates run normally and
        /// the seventh calls OnDestroy(false).
        /// </summary>
        protected override void OnEntityUpdate()
        {
            if (_tick++ <= TTL)
            {
                base.OnEntityUpdate();
                return;
            }

            OnDestroy(false);
        }

        #endregion

        /// <summary>
        /// Per-instance update counter, starting at 0 when the entity is created.
        /// </summary>
        private int _tick;
    }
}
