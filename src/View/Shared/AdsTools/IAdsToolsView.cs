/*
 * Ad tooling view. Its close button is shown at a Vector2i screen position or hidden, and its
 * background is offset by an amount and direction. It raises events for clicks and for a changed
 * dead-area Rect.
 */
using System;
using Planet.Ads;
using Planet.Tools.Map;
using UnityEngine;
using Uniject;

namespace Planet.View.Shared.AdsTools
{
    public interface IAdsToolsView : IView
    {
        event Action Clicked;
        event Action<Rect> DeadAreaChanged;
        void HideCloseButton();
        void SetBackgroundState(int offset, OffsetDirection offsetDirection);
		void ShowCloseButton(Vector2i screenPosition);
    }
}
