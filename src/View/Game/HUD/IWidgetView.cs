/*
 * Base for HUD widgets: a Ready event, a dead-area Rect, the UIWidget, a scale setter, and
 * SetAnchor taking either an AnchorAdvanced or a parent UIWidget.
 */
using System;
using Planet.Tools.NGUIExtensions;
using Uniject;
using UnityEngine;

namespace Planet.View.Game.HUD
{
    public interface IWidgetView : IView
    {
        event Action Ready;

        Rect DeadArea { get; }
        UIWidget Widget { get; }

        void SetAnchor(AnchorAdvanced anchor);

        void SetAnchor(UIWidget parent);

        void SetScale(float scale);
    }
}
