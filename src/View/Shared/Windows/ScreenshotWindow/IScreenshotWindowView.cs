/*
 * Input window set up from a Texture2D. Its Closed passes the button type, a string and the
 * texture, hiding the inherited Closed.
 */
using System;
using Planet.Enums.View;
using Planet.View.Shared.Windows.DialogWindow;
using Planet.View.Shared.Windows.InputWindow;
using Planet.View.Shared.Windows.MessageWindow;
using UnityEngine;
using Uniject.Interface;

namespace Planet.View.Shared.Windows.ScreenshotWindow
{
    public interface IScreenshotWindowView : IInputWindowView
    {
        event Action<WindowButtonType, string, Texture2D> Closed;

        void SetParameters(Texture2D texture);
    }
}
