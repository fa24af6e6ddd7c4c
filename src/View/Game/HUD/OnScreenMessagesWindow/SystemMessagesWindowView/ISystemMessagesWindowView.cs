/*
 * Internal system message window: Initialize takes message and line limits, a show time in
 * seconds, an NGUI pivot and the hotbar widget, and the window can also be cleared and given a
 * vertical parent.
 */
using UnityEngine;

namespace Planet.View.Game.HUD.OnScreenMessagesWindow.SystemMessagesWindowView
{
    interface ISystemMessagesWindowView : IOnScreenMessagesWindowViewBase
    {
        void Clear();
        void Initialize(int maxMessagesCount, int maxLinesCount, int showTimeInSecs, UIWidget.Pivot pivot, UIWidget hotbarWidget);
        void SetVerticalParent(Transform parent);
    }
}
