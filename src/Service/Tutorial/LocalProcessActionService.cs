using System;
using System.Collections.Generic;
using Planet.Enums;
using Planet.Model.Network.Protobuf.Action;
using Planet.Service.Network;
using Planet.Service.Tools;
using Uniject.Interface;

namespace Planet.Service.Tutorial
{
    /// <summary>
    /// Player actions for a server that runs inside the game (tutorial and singleplayer): an
    /// action allowed in the current game state is handed to the listeners of Sent instead of
    /// the network.
    /// </summary>
    public class LocalProcessActionService : ProcessActionService, ILocalProcessActionService
    {
        public LocalProcessActionService(IActionFactory actionFactory, IToolsService toolsService)
            : base(actionFactory, toolsService)
        {
            // A server inside the game needs no connection or login: its games start from the
            // main menu.
            SetGameState(GameState.MainMenu);
        }

        public event Action<ProtoAction> Sent;

        public IList<IReleasable> Release()
        {
            Sent = null;
            return null;
        }

        protected override void Send(ProtoAction action)
        {
            if (!CheckState(action.RequiredGameState))
            {
                base.Send(action);
                return;
            }
            Action<ProtoAction> handler = Sent;
            if (handler != null)
            {
                handler(action);
            }
        }
    }
}
