using System;
using Planet.Tools.NGUIExtensions;
using UnityEngine;
using Uniject.Interface;

namespace Planet.Controller.Game.HUD
{
    /// <summary>
    /// Base HUD widget that can be anchored and scaled and that reports when it is ready.
    /// </summary>
    public interface IWidgetController : IViewController
    {
        event Action Ready;
        Rect DeadArea { get; } // special rectangle used from hud singleton to decide whether is is allowed to emit view events 

        UIWidget Widget { get; }

        /// <summary>
        /// Can be anchored through an advanced anchor or to a parent widget.
        /// </summary>
        void SetAnchor(AnchorAdvanced anchorAdvanced);
        void SetAnchor(UIWidget parent);
        void SetScale(float scale);
    }
}
