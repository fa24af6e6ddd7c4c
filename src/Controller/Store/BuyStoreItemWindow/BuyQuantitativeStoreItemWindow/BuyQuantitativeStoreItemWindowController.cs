/*
 * Shows a store purchase window for items bought in a quantity. After the base close handling, it
 * passes the chosen amount with the pressed button to a single subscriber. Items that are not
 * quantitative are logged as errors, and the window is closed instead of shown.
 */
using System;
using Planet.Controller.Shared.AdsTools;
using Planet.Controller.Store.BuyStoreItemWindow.BuyQuantitativeStoreItemWindow;
using Planet.Enums.View;
using Planet.Model.Store;
using Planet.Tools;
using Planet.View;
using Planet.View.Store.BuyStoreItemWindow;
using Planet.View.Store.BuyStoreItemWindow.BuyQuantitativeStoreItemWindow;
using UnityEngine;

namespace Planet.Controller.Store.BuyStoreItemWindow.BuyQuantitativeStoreItemWindow
{
    internal class BuyQuantitativeStoreItemWindowController : BuyStoreItemWindowController, IBuyQuantitativeStoreItemWindowController
    {
        private readonly IBuyQuantitativeStoreItemWindowView _view;

        public BuyQuantitativeStoreItemWindowController(IViewStack viewStack, IBuyQuantitativeStoreItemWindowView view,
            IModalViewStack modalViewStack, IAdsToolsController adsToolsController)
            : base(viewStack, view, modalViewStack, adsToolsController)
        {
            _view = view;

            _view.Closed += ViewOnClosed;
        }

        private Action<WindowButtonType, int> _closed;

        /// <summary>
        /// Adding a handler replaces the previous one, so only the last subscriber gets the amount.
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

        public void Show(IQuantitativeExchangeStoreItem exchangeStoreItem, int amount)
        {
            // The amount is clamped to 1..MaxValue of the view; for example, 0 becomes 1.
            amount = MathU.Clamp(amount, 1, _view.MaxValue);
            _view.Show(exchangeStoreItem, amount);
            ShowView();
        }

        public void Show(IQuantitativeExchangeStoreItem exchangeStoreItem)
        {
            // Opens with amount 1, without checking it against MaxValue.
            _view.Show(exchangeStoreItem, 1);
            ShowView();
        }

        public override void Show(IExchangeStoreItem exchangeStoreItem)
        {
            // Routes a generic store item to the quantitative overload; a null item also fails the
            // cast and takes the error path.
            var quantitativeExchangeStoreItem = exchangeStoreItem as IQuantitativeExchangeStoreItem;
            if (quantitativeExchangeStoreItem == null)
            {
                SLogger.LogError(SLogger.LogComponents.Store, "Can't cast to IQuantitativeExchangeStoreItem");
                Close(false);
                return;
            }
            Show(quantitativeExchangeStoreItem);
        }
        private void ViewOnClosed(WindowButtonType windowButtonType, int value)
        {
            // Base close handling runs before the subscriber sees the amount.
            base.ViewOnClosed(windowButtonType);
            if (_closed != null)
            {
                _closed(windowButtonType, value);
            }
        }
    }
}
