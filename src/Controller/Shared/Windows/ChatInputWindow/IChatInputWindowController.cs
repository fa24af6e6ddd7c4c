/*
 * A chat input window whose Closed returns the button, the entered text and a Color.
 */
using System;
using Planet.Controller.Shared.Windows.InputWindow;
using Planet.Enums.View;
using UnityEngine;

namespace Planet.Controller.Shared.Windows.ChatInputWindow
{
    public interface IChatInputWindowController : IInputWindowController
    {
        event Action<WindowButtonType, string, Color> Closed;
        void ShowChatInput();
    }
}
