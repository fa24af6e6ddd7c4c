/*
 * Input window shown with a Texture2D. Its own three-argument Closed hides the inherited one and
 * returns a button, a string and a texture.
 */
using Planet.Controller.Shared.Windows.InputWindow;
using Planet.Enums.View;
using System;
using UnityEngine;

namespace Planet.Controller.Shared.Windows.ScreenshotWindow {
    public interface IScreenshotWindowController : IInputWindowController {
        event Action<WindowButtonType, string, Texture2D> Closed;
        void Show(Texture2D texture);
    }
}
