/*
 * Shows a numeric input for picking a number of rent days, with the account's coins, a price and
 * an alternate buy-coins button. Show corrects inconsistent bounds and stores them. On close, the
 * typed text is parsed, clamped to those bounds and passed with the button to a single subscriber.
 */
using System;
using Planet.Controller.Shared.AdsTools;
using Planet.Controller.Shared.Windows.InputWindow;
using static Planet.Enums.LangResources;
using Planet.Enums.View;
using Planet.Model.Options;
using Planet.Tools;
using Planet.View;
using Planet.View.Shared.Windows.SliderWindow;
using UnityEngine;

namespace Planet.Controller.Shared.Windows.SliderWindow
{
    internal class SliderWindowController : InputWindowController, ISliderWindowController
    {
        private readonly IAccount _account;
        private readonly ISliderWindowView _view;

        public SliderWindowController(IViewStack viewStack, ISliderWindowView view, IModalViewStack modalViewStack,
            IAccount account, IAdsToolsController adsToolsController)
            : base(viewStack, view, modalViewStack, adsToolsController)
        {
            _view = view;
            _account = account;
        }

        private Action<WindowButtonType, int> _closed;

        /// <summary>
        /// Adding a handler replaces the previous one, so only the last subscriber is notified.
        /// </summary>
        public new event Action<WindowButtonType, int> Closed
        {
            add
            {
                _closed = null;
                _closed += value;
            }
            remove { _closed -= value; }
        }

        /// <summary>
        /// Bounds from the last Show call, used to clamp the result on close.
        /// </summary>
        private int _minValue, _maxValue;

        public void Show(int minValue, int maxValue, int currentValue, long price)
        {
            // The current value is pulled into range before the bounds themselves are checked; for
            // example, min 1, max 30 and current 40 logs an error and becomes 30.
            if (currentValue < minValue)
            {
                SLogger.LogError(SLogger.LogComponents.GUI, string.Format("Current value {0} is smaller than min value {1}", currentValue, minValue));
                currentValue = minValue;
            }
            else if (currentValue > maxValue)
            {
                SLogger.LogError(SLogger.LogComponents.GUI, string.Format("Current value {0} is greater than max value {1}", currentValue, maxValue));
                currentValue = maxValue;
            }
            // Equal or inverted bounds widen max to min + 1; for example, min 5 and max 5 gives
            // max 6.
            if (minValue >= maxValue)
            {
                SLogger.LogError(SLogger.LogComponents.GUI, string.Format("Min value {0} is >= than max value {1}", minValue, maxValue));
                maxValue = minValue + 1;
            }
            _minValue = minValue;
            _maxValue = maxValue;

            // The input length limit is the number of digits in max; for example, max 30 allows 2
            // characters.
            var maxStrLength = maxValue.ToString().Length;

            _view.SetParameters(ChunkRent.AmountOfDaysTitle, ChunkRent.RentFor, Common.Days, currentValue,
                _account.Coins, Planet.Enums.LangResources.Windows.Ok, null, minValue: minValue, maxValue: maxValue, price: price,
                maxChars: maxStrLength,
                alternatePositiveButton: Planet.Enums.LangResources.Store.BuyCoins);
            ShowView();
        }

        protected override void ViewOnClosed(WindowButtonType windowButtonType)
        {
            // As in the input window, Positive closes the window (Negative closes it as an Escape);
            // a value is reported for every button.
            if (windowButtonType == WindowButtonType.Positive)
            {
                Close(false);
            }
            int result;
            // Text that fails to parse, including empty input, gives max. A parsed number is
            // clamped, so with bounds 1..30, 100 gives 30 and 0 gives 1.
            result = int.TryParse(_view.InputText, out result)
                ? MathU.Clamp(result, _minValue, _maxValue)
                : _maxValue;
            OnClosed(windowButtonType, result);
        }

        private void OnClosed(WindowButtonType button, int value)
        {
            if (_closed != null)
            {
                _closed(button, value);
            }
        }
    }
}
