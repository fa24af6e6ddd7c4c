/*
 * Defines the creative-mode player, which differs from the base player only by ignoring all
 * damage.
 */
using Planet.Model.Entity;
using Planet.Model.Map;
using Planet.Service.ChunkContent;
using Planet.Service.Network;
using Planet.Service.Singleplayer.Components;
using Planet.Service.Tools;

namespace Planet.Model.Singleplayer.Entity.Player
{
    public class CreativeSingleplayerPlayer : SingleplayerPlayer, ICreativeSingleplayerPlayer
    {
        public CreativeSingleplayerPlayer(IPlayer player, IMap map, IToolsService toolsService, IProcessEventService processEventService, IChunkContentProvider chunkContentProvider, ILivingEntityCompositor compositor) : 
            base(player, map, toolsService, processEventService, chunkContentProvider, compositor) {
        }

        /// <summary>
        /// The empty override never calls the base class, so damage of every type and from every
        /// source has no effect.
        /// </summary>
        public override void DamageEntity(float damage, protocol.pDamageType type, ISingleplayerEntity source = null) {
            // NOP
        }
    }
}
