/*
 * Applies fall damage to the local player from a fall-down action and then sends the player's new
 * health to the client. In god mode both steps are skipped and the method returns at once.
 */
using System.Collections.Generic;
using Planet.Model.Singleplayer.Entity.Player;
using Planet.Service.Network;
using Planet.Service.Tools;
using Planet.Tools.Map;
using protocol;

namespace Planet.Service.Singleplayer.ActionProcessor
{
    public class FallDownProcess : BaseActionProcess
    {
        private readonly ISingleplayerPlayer _singleplayerPlayer;
        private readonly IToolsService _toolsService;


        public FallDownProcess(ISingleplayerPlayerHolder singleplayerPlayerHolder, IToolsService toolsService, IProcessEventService processEventService)
            : base(processEventService)
        {
            _singleplayerPlayer = singleplayerPlayerHolder.Player;
            _toolsService = toolsService;
        }

        public override List<Vector2i> Process(ProtoAction action)
        {
            if (_singleplayerPlayer.IsGodMode)
                return null;

            var fallDownAction = action.Msg.fall_down_action;
            // Damage is the reported fall height minus the configured safe height, truncated to
            // int. For example, a fall of 7.5 with a safe height of 3 gives 4.5, which becomes 4.
            // Falls at or below the safe height give zero or a negative value, and that value is
            // passed on unchanged.
            _singleplayerPlayer.DamageEntity((int)(fallDownAction.fall_height - _toolsService.SetupProtocolSettings.SafeHeightToFall), pDamageType.Fall);
            // The update carries only health, read after the damage has been applied.
            ProcessEventService.ProcessMyPlayerUpdatedEvent(new pPlayer
            {
                health = (int)_singleplayerPlayer.Health
            });

            return null;
        }
    }
}
