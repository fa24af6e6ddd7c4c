/*
 * Position info view that adds a bar-click event and a frame initializer taking an enable flag.
 */
using System;

namespace Planet.View.Game.HUD.Position
{
    public interface ICreativePositionInfoView : IPositionInfoView
    {
        event Action PositionBarClicked;

        void PositionFrameInitialize(bool enable);
    }
}
