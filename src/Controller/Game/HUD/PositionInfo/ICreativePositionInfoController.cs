/*
 * Extends position info for creative mode with a position bar click event and a map-support
 * switch, matching ICreativeHUDController.SetMapSupport.
 */
using System;
using Planet.Controller.Game.HUD.ChatMessagesWindow;
using Planet.Enums.View;
using Planet.Tools.NGUIExtensions;
using UnityEngine;

namespace Planet.Controller.Game.HUD.PositionInfo
{
    public interface ICreativePositionInfoController : IPositionInfoController
    {
        event Action PositionBarClick;

        void SetMapSupport(bool supported);
    }
}
