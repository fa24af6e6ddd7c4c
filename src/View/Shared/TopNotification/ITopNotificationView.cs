/*
 * Internal top notification. It shows text with an optional icon path and uses the NGUI font by
 * default. It exposes a dead-area Rect, whether a notification is showing, and events for clicks,
 * widget changes and completion.
 */
using System;
using UnityEngine;
using Uniject.Interface;

namespace Planet.View.Shared.TopNotification
{
    interface ITopNotificationView : IOffsettableView
    {
        event Action Clicked;
        bool IsShowingNotification { get; }
        Rect DeadArea { get; }
        event Action WidgetChanged;
        event Action Complete;
		
		void ShowNotification(string text, string notificationIconPath = null, bool nguiFont = true);
	}
}
