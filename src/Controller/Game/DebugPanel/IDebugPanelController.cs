/*
 * Declares a debug panel view controller whose only added member anchors it to a transform.
 */
using UnityEngine;

namespace Planet.Controller.Game.DebugPanel
{
    public interface IDebugPanelController : IViewController
    {
        void SetAnchor(Transform transform);
    }
}
