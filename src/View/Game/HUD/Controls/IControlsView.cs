/*
 * Base controls view with a settable sneak mode, an NGUI widget, a cross toggle and an integer
 * offset.
 */
using Uniject;
using UnityEngine;

namespace Planet.View.Game.HUD.Controls
{
    public interface IControlsView : IView
    {
        bool IsSneakMode { get; set; }
        UIWidget Widget { get; }

        void EnableCross(bool value);

        void SetOffset(int offset);
    }
}
