/*
 * Skin store screen with a header holding the coin count and a skin-pack drop-down, a horizontal
 * scroll list of skin tiles, a buy-pack button with price and savings, and a back button. Update
 * lays out the tiles supplied by the caller, marks the current skin and centers the scroll view on
 * it. Close resets the coin baseline, so the next Update sets the count without animating. Button
 * clicks close the drop-down first and are then forwarded as events; when the store is disabled on
 * the platform, the coins button and the drop-down are switched off.
 */
using System;
using System.Collections.Generic;

using Planet.Enums;
using Planet.Model.Store;
using Planet.Service.Localization;
using Planet.Tools.Extensions;
using Planet.Tools.NGUIExtensions;
using Planet.View.Shared;
using Planet.View.Shared.DropDown.DropDownItem;
using Planet.View.Store.SkinList.SkinListItem;
using Planet.View.UIRootInheritor;

using Uniject;
using Uniject.Impl;

using UnityEngine;

namespace Planet.View.Store.SkinList
{
    internal class SkinListView : InteractableView, ISkinListView
    {
        [Specify("BackButton")]
        private UIButtonAdv _backButton;

        [Specify("BackButton/Icon")]
        private UISprite _backButtonIcon;

        [Specify]
        private UISprite _background;

        [Specify("BuyButton")]
        private UIButtonAdv _buyButton;

        [Specify("Header/Coins/Background/CountLabel")]
        private UILabel _coinsLabel;

        [Specify("Header/DropDown", CreateIfMissing = true)]
        private SkinListDropDown.SkinListDropDown _dropDown;

        [Specify("Header/Label")]
        private UILabel _label;

        [Specify("ListBackground")]
        private UISprite _listBackground;

        [Specify("Header/Coins")]
        private UIButtonAdv _moreCoinsButton;

        [Specify("BuyButton/Price/Label")]
        private UILabel _priceLabel;

        [Specify("BuyButton/Price/SaveAmount/Label")]
        private UILabel _saveAmountLabel;

        /// <summary>
        /// The tween is on the coin count label itself, so the number pulses when the count
        /// changes.
        /// </summary>
        [Specify("Header/Coins/Background/CountLabel")]
        private TweenScale _tweenScale;

        [Specify("ListBackground/Items")]
        private UIScrollView _uiScrollView;

        public SkinListView([Resource("Prefabs/View/Store/SkinList/SkinList", ScenePath = "UI Root/Shared")] TestableGameObject obj, IUIRootInheritor uiRootInheritor, ILocalizationService localizationService) : base(obj, localizationService)
        {
            obj.Transform.LocalPosition = Vector3.forward*200;

            _background.SetAnchor(uiRootInheritor.Transform);

            _backButton.Clicked += BackButtonOnClicked;
            _buyButton.Clicked += BuyButtonOnClicked;

            // Without the store, the coins button gets no click handler, and both it and the
            // drop-down are disabled; EnableRegistrationMode then returns early, so they stay off.
            if (PlatformDependentConstants.StoreEnabled)
                _moreCoinsButton.Clicked += MoreCoinsButtonOnClicked;
            else
            {
                _moreCoinsButton.Enabled = false;
                _dropDown.Enabled = false;
            }

            // Two back-button layouts: its original anchors, and a second layout tied to the buy
            // button's left-anchor target with fixed values, which is used while the buy button is
            // disabled.
            _initialPosition = _backButton.Background.GetAnchorsAbsolute();
            _centeredPosition = new AnchorAbsolute(_buyButton.Background.leftAnchor.target, 0, 0, 10, 50, new float[] {0.3445693f, 0.6566792f, 0, 0});

            DropDownTransform = _dropDown.ItemsTransform;
            ItemsTransform = new UnityTransform(_uiScrollView.gameObject);

            // A click on the screen background or on the list background closes the drop-down.
            UIEventListener.Get(_background.gameObject).onClick += a => _dropDown.Close();
            UIEventListener.Get(_listBackground.gameObject).onClick += a => _dropDown.Close();

            // Each change of the list background widget re-centers the scroll view on the selected
            // tile; Close removes this hook.
            _listBackground.onChange += SetToCurrent;

            _dropDown.Clicked += DropDownOnClicked;
        }

        public event Action BuySkinPackButtonClicked;

        public event Action<IExchangeStoreItem> DropDownItemClicked;

        public event Action MoreCoinsButtonClicked;

        public ITransform DropDownTransform { get; private set; }

        public ITransform ItemsTransform { get; private set; }

        public void DisableMoreCoinsButton()
        {
            _moreCoinsButton.Background.enabled = false;
        }

        public void EnableRegistrationMode(bool state = true)
        {
            if (PlatformDependentConstants.StoreEnabled == false)
                return;

            // Registration mode disables the coins button and the drop-down; passing false turns
            // them back on.
            _moreCoinsButton.Enabled = !state;
            _dropDown.Enabled = !state;
        }

        public void SetBackButtonLabelText(string text, bool showLabel)
        {
            _backButton.Label.enabled = showLabel;
            _backButtonIcon.enabled = !showLabel;
            _backButton.Label.text = text;
        }

        public void SetDropDownListItems(List<IDropDownItem<IExchangeStoreItem>> list)
        {
            _dropDown.Initialize(list, UIPopupList.Position.Below);
        }

        public void SetSelectedItem(ISkinListItem exchangeStoreItem)
        {
            // This needs an earlier Update, because the tiles cleared here are the ones from the
            // last Update call.
            foreach (var item in _skinListItems)
                item.Selected = false;

            exchangeStoreItem.Selected = true;
        }

        public void Update(long coins, IExchangeStoreItem skinPack, List<ISkinListItem> skinListItems, long currentSkinId, bool reset = false)
        {
            // The label and tween update only on a change; the first Update after construction or
            // Close finds _coins at int.MinValue and sets the text without the pulse.
            if (_coins != coins)
            {
                _coinsLabel.text = coins.ToString();
                if (_coins != int.MinValue)
                {
                    // The count scales to 1.5 when coins rise and to 0.5 when they fall, then
                    // plays back in reverse once the forward run finishes.
                    _tweenScale.to = coins > _coins ? Vector3.one*1.5f : Vector3.one*0.5f;
                    _tweenScale.PlayForward();
                    EventDelegate.Add(_tweenScale.onFinished, () => _tweenScale.PlayReverse());
                }

                _coins = coins;
            }

            ISkinListItem previousItem = null;
            _skinListItems = skinListItems;
            _selectedItem = null;

            long sum = 0;

            // The loop also sums the individual tile costs, which the savings percentage below
            // uses.
            foreach (var item in _skinListItems)
            {
                sum += item.Model.Cost;
                if (previousItem != null)
                    item.SetAfter(SetAfterDirection.Right, previousItem, previousItem.Widget.width*1.1f);

                // The tile whose model Id equals currentSkinId is selected and becomes the
                // centering target; if none matches, _selectedItem stays null.
                item.Selected = item.Model.Id == currentSkinId;
                if (item.Selected)
                    _selectedItem = item.Widget;

                item.Clicked += SkinListItemOnClicked;
                item.SetAnimationState(true);

                previousItem = item;
            }
            _uiScrollView.RestrictWithinBounds(false);

            _dropDown.Update(skinPack);

            _priceLabel.text = skinPack.PriceString;

            // The savings are the pack's discount compared with buying every tile, rounded up: a
            // pack costing 300 against a sum of 400 gives ceil((1 - 0.75) × 100) = 25.
            var percentage = Mathf.CeilToInt((1 - (float) skinPack.Cost/sum)*100);
            if (percentage > 0)
            {
                _saveAmountLabel.text = string.Format(LangResources.Store.SaveAmount, percentage);
                // The badge is the label's parent, so this shows or hides the whole save-amount
                // group; zero or negative savings hide it.
                _saveAmountLabel.cachedTransform.parent.gameObject.SetActive(true);
            }
            else
                _saveAmountLabel.cachedTransform.parent.gameObject.SetActive(false);

            // An unpurchased pack enables Buy and keeps the back button's original anchors; a
            // purchased pack disables Buy and moves the back button to the other layout.
            SetBuyButtonState(skinPack.Purchased == false);

            SetToCurrent();

            // The scroll position is reset only on request and only when no tile is selected;
            // otherwise SetToCurrent has already centered on the selection.
            if (_selectedItem == null && reset)
                Reset();

            // Applies the localization service's label font under the scroll view, so newly
            // supplied tiles match the current language.
            _uiScrollView.transform.ChangeLabelFont(LocalizationService.LabelFont);
        }

        public override void Close()
        {
            // Restores the baseline meaning "no count shown yet" and detaches the re-centering
            // hook before the base closes the view.
            _coins = int.MinValue;
            _listBackground.onChange = null;

            base.Close();
        }

        private void BackButtonOnClicked()
        {
            _dropDown.Close();
            OnEscapePressed();
        }

        private void BuyButtonOnClicked()
        {
            _dropDown.Close();
            OnBuySkinPackButtonClicked();
        }

        private void DropDownOnClicked(IExchangeStoreItem exchangeStoreItem)
        {
            OnClicked(exchangeStoreItem);
        }

        private void MoreCoinsButtonOnClicked()
        {
            _dropDown.Close();
            OnMoreCoinsButtonClicked();
        }

        private void SkinListItemOnClicked()
        {
            _dropDown.Close();
        }

        protected virtual void OnBuySkinPackButtonClicked()
        {
            var handler = BuySkinPackButtonClicked;
            if (handler != null) handler();
        }

        protected override void UpdateLocalization()
        {
            _label.text = LangResources.Common.Skin;
            _buyButton.Label.text = LangResources.Store.BuySkinPack;
        }

        private void OnClicked(IExchangeStoreItem exchangeStoreItem)
        {
            var handler = DropDownItemClicked;
            if (handler != null) handler.Invoke(exchangeStoreItem);
        }

        private void OnMoreCoinsButtonClicked()
        {
            var handler = MoreCoinsButtonClicked;
            if (handler != null) handler();
        }

        private void Reset()
        {
            _uiScrollView.ResetPosition();
        }

        private void SetBuyButtonState(bool state)
        {
            _buyButton.Enabled = state;
            // Switches the back button's anchors together with the Buy button's state.
            _backButton.Background.SetUnifiedAnchor(state ? _initialPosition : _centeredPosition);
        }

        private void SetToCurrent()
        {
            // There is nothing to center on when no tile matched the current skin.
            if (_selectedItem == null)
                return;

            _uiScrollView.Center(_selectedItem);
        }

        private readonly AnchorAbsolute _centeredPosition;
        private readonly AnchorAbsolute _initialPosition;
        private UIWidget _selectedItem;
        private List<ISkinListItem> _skinListItems;

        /// <summary>
        /// Although the field is a long, it uses int.MinValue as the marker for "nothing displayed
        /// yet", so any real count differs from it and gets written.
        /// </summary>
        private long _coins = int.MinValue;
    }
}
