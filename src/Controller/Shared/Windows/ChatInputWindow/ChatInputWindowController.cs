/*
 * Controller for the chat input window. It remembers the last chosen message colour in the options
 * as an "r;g;b" string and limits the message length so that the sender's name or a colour code
 * still fits in the protocol limit. It passes both to the view when shown. On close it persists a
 * changed colour and forwards button, text and colour to one subscriber.
 */
using System;
using Planet.Controller.Shared.Windows.InputWindow;
using Planet.Enums.View;
using Planet.Service.Options;
using Planet.Model.Options;
using Planet.Service.Tools;
using Planet.Tools;
using Planet.View;
using Planet.View.Shared.Windows.ChatInputWindow;
using Planet.Controller.Shared.AdsTools;
using UnityEngine;

namespace Planet.Controller.Shared.Windows.ChatInputWindow
{
    internal sealed class ChatInputWindowController : InputWindowController, IChatInputWindowController
    {
        /// <summary>
        /// Characters reserved for encoding the message colour. This is the minimum that is always
        /// taken off the protocol limit.
        /// </summary>
        public const int SymbolsToCodeMessageColor = 8;

        private readonly int _maxChars;
        private readonly IOptionsService _optionsService;
        private Color _lastColor = Color.white;
        private Action<WindowButtonType, string, Color> _closed;

        public ChatInputWindowController(IViewStack viewStack, IChatInputWindowView view, IOptionsService optionsService, IToolsService toolsService, IAccount account,
            IModalViewStack modalViewStack, IAdsToolsController adsToolsController)
            : base(viewStack, view, modalViewStack, adsToolsController)
        {
            _optionsService = optionsService;
            ((IChatInputWindowView)View).Closed += ViewOnClosed;
            // The stored option is split into exactly three parts. Any other count leaves the
            // colour white.
            var settings = optionsService.Options.ChatMessageColor.Split(';');

            if (settings.Length == 3)
            {
                // A part that fails to parse becomes 0, because TryParse writes 0 to its out value
                // on failure.
                Single.TryParse(settings[0], out _lastColor.r);
                Single.TryParse(settings[1], out _lastColor.g);
                Single.TryParse(settings[2], out _lastColor.b);
            }

            // Example: a limit of 100 with a four-letter name reserves max(6, 8) = 8, giving 92. A
            // ten-letter name reserves 12, giving 88.
            _maxChars = toolsService.SetupProtocolSettings.MaxChatMessageLength - MathU.Max(2 + account.PlayerName.Length, SymbolsToCodeMessageColor);
        }

        protected override bool ShowAds
        {
            get { return false; }
        }

        public void ShowChatInput()
        {
            ((IChatInputWindowView)View).SetParameters(_lastColor, _maxChars);
            ShowView();
        }

        private void OnClosed(WindowButtonType buttonType, string message, Color color)
        {
            var handler = _closed;
            if (handler != null)
            {
                handler(buttonType, message, color);
            }
        }

        /// <summary>
        /// Adding a handler drops all previous ones, so only the latest subscriber receives Closed.
        /// </summary>
        public event Action<WindowButtonType, string, Color> Closed
        {
            add
            {
                _closed = null;
                _closed += value;
            }
            remove { _closed -= value; }
        }

        private void ViewOnClosed(WindowButtonType buttonType, string message, Color color)
        {
            // Only the positive button closes the window here. Other buttons still report their
            // result below.
            if (buttonType == WindowButtonType.Positive)
            {
                Close(false);
            }

            // The colour is written to the options only when it differs from the last known one,
            // in the same "r;g;b" form that the constructor parses.
            if (color != _lastColor)
            {
                _lastColor = color;
                _optionsService.SetChatMessageColor(string.Format("{0};{1};{2}", _lastColor.r, _lastColor.g, _lastColor.b));
            }

            OnClosed(buttonType, message, color);
        }
    }
}
