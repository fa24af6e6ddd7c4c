/*
 * Purchase window for stackable store items, where the player picks a quantity from MinValue (1)
 * up to the item's maximum stack size, and the price label shows quantity times unit cost. Show
 * stores the unit cost and maximum, fills the input and then runs the base Show. The less/more
 * labels, text edits and loss of focus all go through GetInputValue and SetAmountAndPrice, which
 * keeps the input text and the price in step. On close, the parsed quantity is raised through
 * Closed together with the pressed button.
 */
using System;

using Planet.Enums;
using Planet.Enums.View;
using Planet.Model.Store;
using Planet.Service.Localization;
using Planet.Tools.Extensions;
using Planet.View.Shared.ToolButton;
using Planet.View.UIRootInheritor;

using Uniject;
using Uniject.Impl;

using UnityEngine;

namespace Planet.View.Store.BuyStoreItemWindow.BuyQuantitativeStoreItemWindow
{
    internal class BuyQuantitativeStoreItemWindowView : BuyStoreItemWindowView, IBuyQuantitativeStoreItemWindowView
    {
        [Specify("InnerBackground/ToolIcon")]
        private IToolIcon _icon;

        [Specify("InnerBackground/TextInput")]
        private UIInput _input;

        [Specify("InnerBackground/TextInput/Less")]
        private UILabel _lessLabel;

        [Specify("InnerBackground/TextInput/More")]
        private UILabel _moreLabel;

        public BuyQuantitativeStoreItemWindowView([Resource("Prefabs/View/Store/BuyQuantitativeStoreItemWindow", ScenePath = "UI Root/ModalWindowsPanel")] TestableGameObject obj, IUIRootInheritor inheritor, ILocalizationService localizationService) : base(obj, inheritor, localizationService)
        {
            UIEventListener.Get(_lessLabel.gameObject).onClick += go => LessLabelOnClick();
            UIEventListener.Get(_moreLabel.gameObject).onClick += go => MoreLabelOnClick();

            EventDelegate.Add(_input.onChange,InputOnChange);
            UIEventListener.Get(_input.gameObject).onSelect += OnSelect;

            // The price label's original x is recorded here so that Show can restore it after
            // moving the label to 0 for single-unit items.
            _priceInitialPosX = PriceLabel.GetLocalPosition().x;
        }

        public event Action<WindowButtonType, int> Closed;

        public int MaxValue { get; private set; }

        public void Show(IQuantitativeExchangeStoreItem exchangeStoreItem, int amount)
        {
            _price = exchangeStoreItem.Cost;
            MaxValue = exchangeStoreItem.Item.MaxStackSize;

            _input.value = amount.ToString();
            _icon.Initialize(exchangeStoreItem.Item, exchangeStoreItem.MetaData, 1f, 0);

            // When the maximum stack is 1, the quantity input is hidden and the price moves to x =
            // 0; otherwise the price returns to its recorded x.
            _input.gameObject.SetActive(MaxValue != 1);
            PriceLabel.SetLocalPositionX(MaxValue != 1 ? _priceInitialPosX : 0);

            Show(exchangeStoreItem);
            // This must run after the base Show, which writes PriceString into the same label, so
            // the total replaces it; for example, an amount of 3 at a cost of 50 shows 150.
            PriceLabel.text = (GetInputValue()*_price).ToString();
        }

        protected override void OnClosed(WindowButtonType result)
        {
            var amount = GetInputValue();
            var handler = Closed;
            if (handler != null)
                handler.Invoke(result, amount);
        }

        private int GetInputValue()
        {
            int amount;
            // Text that does not parse (empty, non-numeric or outside the int range) counts as
            // MinValue.
            if (!int.TryParse(_input.value, out amount))
                amount = MinValue;

            return amount;
        }

        private void InputOnChange()
        {
            // An empty field is left alone while the user is typing, so it can be cleared and
            // retyped; OnSelect puts MinValue back when focus is lost.
            if (string.IsNullOrEmpty(_input.value))
                return;

            var amount = GetInputValue();
            // Typing 250 with a maximum of 99 rewrites the field to 99 and the price to 99 times
            // the cost; typing 0 becomes 1.
            amount = Mathf.Clamp(amount, MinValue, MaxValue);
            SetAmountAndPrice(amount);

            _input.defaultText = amount.ToString();
        }

        private void LessLabelOnClick()
        {
            var amount = GetInputValue();
            if (amount > MinValue)
                SetAmountAndPrice(--amount);
        }

        private void MoreLabelOnClick()
        {
            var amount = GetInputValue();
            if (amount < MaxValue)
                SetAmountAndPrice(++amount);
        }

        private void OnSelect(GameObject go, bool state)
        {
            // Only losing focus matters here; gaining focus is ignored.
            if (state == true)
                return;

            if (string.IsNullOrEmpty(_input.value))
                _input.value = MinValue.ToString();
        }

        /// <summary>
        /// The single place where the input text and the price total are written together.
        /// </summary>
        private void SetAmountAndPrice(int amount)
        {
            _input.value = amount.ToString();
            PriceLabel.text = (amount*_price).ToString();
        }

        public const int MinValue = 1;
        private readonly float _priceInitialPosX;

        private long _price;
    }
}
