/*
 * Sends the full hotbar contents as a list of ints, in the order the sequence yields them. It is
 * sent from GameState.OnMap with logging on, and ToString joins the values with semicolons.
 */
using System.Collections.Generic;
using System.Linq;
using Planet.Enums;
using ProtoBuf;
using protocol;

namespace Planet.Model.Network.Protobuf.Action
{
    internal class UpdateHotbarAction : ProtoAction
    {
        public UpdateHotbarAction(IEnumerable<int> hotBar)
        {
            var updateHotbarAction = new pUpdateHotbarAction();
            updateHotbarAction.hotbar.AddRange(hotBar);
            Msg.update_hotbar_action = updateHotbarAction;
        }

        public override pMessage.Type ProtoActionType
        {
            get { return pMessage.Type.UPDATE_HOTBAR_ACTION; }
        }

        protected override IExtensible ProtoMessage
        {
            get { return Msg.update_hotbar_action; }
        }

        public override GameState RequiredGameState
        {
            get { return GameState.OnMap; }
        }

        public override bool Logging { get { return true; } }

        public override string ToString()
        {
            // Example: a hotbar of 3, 0, 7 prints hotbar:3;0;7 after the message object.
            return string.Format("{0}: [hotbar:{1}]", ProtoMessage, string.Join(";", Msg.update_hotbar_action.hotbar.Select(h => h.ToString()).ToArray()));
        }
    }
}
