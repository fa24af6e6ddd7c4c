/*
 * Notifications view initialized with an anchor that shows centre and top label messages and
 * exposes a read-only IsFade.
 */
using Planet.Tools.NGUIExtensions;
using Uniject;
using UnityEngine;

namespace Planet.View.Game.HUD.Notifications
{
    public interface INotificationsView : IView
    {
        bool IsFade { get; }

        void Initialize(AnchorAdvanced anchorAdvanced);

        void ShowCenterLabelMessage(string message);

        /// <summary>
        /// fade is true unless passed.
        /// </summary>
        void ShowTopLabelMessage(string description, bool fade = true);
    }
}
