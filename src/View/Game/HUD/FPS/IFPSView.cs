/*
 * View anchored through AnchorAdvanced that exposes its UISprite widget.
 */
using Planet.Tools.NGUIExtensions;
using Uniject;
using UnityEngine;

namespace Planet.View.Game.HUD.FPS
{
    public interface IFPSView : IView
    {
        void SetAnchor(AnchorAdvanced anchor);

        UISprite Widget { get; }
    }
}
