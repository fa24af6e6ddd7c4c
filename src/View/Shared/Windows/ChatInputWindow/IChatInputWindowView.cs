/*
 * Chat input window built on the input window and configured with a colour and maxChars, which
 * defaults to 0. Its Closed passes the button type, text and colour, and hides the inherited
 * Closed.
 */
using System;
using Planet.Enums.View;
using Planet.Model.Network.Multiplayer;
using Planet.View.Shared.Windows.MessageWindow;
using UnityEngine;
using Planet.View.Shared.Windows.DialogWindow;
using Planet.View.Shared.Windows.InputWindow;
using Uniject.Interface;

namespace Planet.View.Shared.Windows.ChatInputWindow
{
    public interface IChatInputWindowView : IInputWindowView
    {
        event Action<WindowButtonType, string, Color> Closed;
        void SetParameters(Color color, int maxChars = 0);
    }
}
