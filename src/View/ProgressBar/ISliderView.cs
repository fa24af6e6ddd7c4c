/*
 * Offsettable view that shows tips for a GlobalGameType and can show a background. Its button
 * click event carries a bool, and sprite clicks carry nothing.
 */
using System;
using Planet.Enums;
using Uniject.Interface;

namespace Planet.View.ProgressBar
{
    public interface ISliderView : IOffsettableView
    {
        event Action<bool> ButtonClicked;
        event Action SpriteClicked;
        void SetNextTip(int tipId, GlobalGameType gameType);
        void ShowBackground();
    }
}
