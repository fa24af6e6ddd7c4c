/*
 * Builds a generic drop-down: a button toggles a panel of IDropDownItem rows, each holding a model
 * of type T. Initialize must run before Update or GetItemByModel, because both read the list it
 * stores. Initialize stacks the rows, sizes the background above or below the button and forwards
 * item clicks through Clicked. Opening and closing go through the overridable SetDropDownState,
 * which raises DropDownStateChanged before toggling the panel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Planet.Tools;
using Planet.Tools.Extensions;
using Planet.Tools.NGUIExtensions;
using Planet.View.Shared.DropDown.DropDownItem;
using Uniject;
using Uniject.Impl;
using UnityEngine;

namespace Planet.View.Shared.DropDown
{
    public class DropDown<T> : TestableComponent
    {
        [UsedImplicitly, Specify("Items/Background")]
        private UISprite _background;

        [UsedImplicitly, Specify]
        private UIIconButton _button;

        [UsedImplicitly, Specify("Items")]
        private UIPanel _itemUIPanel;

        [UsedImplicitly, Specify("Items/Background/Grey/LightGrey")]
        private UISprite _lightGreyBackground;

        [UsedImplicitly, Specify("Items/Background/Grey/LightGrey/List")]
        private UIScrollView _uiScrollView;

        /// <summary>
        /// The background height taken from the prefab, which caps the list height in Initialize.
        /// </summary>
        private readonly int _maxHeight;

        private bool _active;

        private List<IDropDownItem<T>> _list;

        public DropDown(TestableGameObject obj) : base(obj)
        {
            Active = true;
            _maxHeight = MathU.Abs(_background.height);
            ItemsTransform = new UnityTransform(_uiScrollView.gameObject);
            _button.Clicked += ButtonOnClicked;
        }

        public event Action<T> Clicked;

        public event Action<bool> DropDownStateChanged;

        /// <summary>
        /// An inactive drop-down disables its button, dims the label to half alpha and ignores
        /// clicks.
        /// </summary>
        public bool Active
        {
            get { return _active; }
            set
            {
                _active = value;
                _button.enabled = value;
                if (_button.Label != null) _button.Label.alpha = value ? 1 : 0.5f;
            }
        }

        public UISprite Background
        {
            get { return _button.Background; }
        }

        public UISprite ItemsBackground
        {
            get { return _background; }
        }

        public ITransform ItemsTransform { get; private set; }

        public Color LabelColor
        {
            get { return _button.Label.color; }
        }

        private void ButtonOnClicked()
        {
            if (_active) SetDropDownState(!_itemUIPanel.gameObject.activeSelf);
        }

        private void DropDownItemOnClicked(T obj)
        {
            OnClicked(obj);
        }

        public void Close()
        {
            if (_itemUIPanel.gameObject.activeSelf) SetDropDownState(false);
        }

        /// <summary>
        /// Converts the background's anchored height from UI units to screen pixels.
        /// </summary>
        public float GetBackgroundHeight()
        {
            return NGUIExtensions.ToScreenPixels(_background.topAnchor.absolute - _background.bottomAnchor.absolute);
        }

        public IDropDownItem<T> GetItemByModel(T model)
        {
            // Matches by Equals on the item models and returns null when no item matches.
            return _list.FirstOrDefault(i => i.Model.Equals(model));
        }

        public void Initialize(List<IDropDownItem<T>> list, UIPopupList.Position position)
        {
            // Auto is not handled and is replaced by Below.
            if (position == UIPopupList.Position.Auto)
            {
                SLogger.LogError(SLogger.LogComponents.GUI, "Support for UIPopupList.Position.Auto isn't implemented. Changing to Below");
                position = UIPopupList.Position.Below;
            }

            _list = list;
            // An empty list is still stored, so Update and GetItemByModel work on it, but nothing
            // is laid out.
            if (list.Count == 0)
            {
                SLogger.LogWarning(SLogger.LogComponents.GUI, () => "Amount of IDropDownItem is zero! This shouldn't happen ©");
                return;
            }

            IDropDownItem<T> last = null;
            for (int i = 0; i < list.Count; i++)
            {
                var listDropDownItem = list[i];
                InitializeItem(last, listDropDownItem, i);
                // Sizing runs once, on the first item. Height is the count times the first item's
                // height, plus six times the light-grey bottom inset, capped at _maxHeight. Five
                // 40-high items with inset 4 give 224, and a maximum of 180 caps that to 180.
                if (last == null)
                {
                    var indent = _lightGreyBackground.bottomAnchor.absolute*6;
                    var height = list.Count*listDropDownItem.Height + indent;
                    if (height > _maxHeight)
                    {
                        height = _maxHeight;
                    }

                    // Above anchors the background to the top edge and grows it upward. Below
                    // anchors it to the bottom edge and grows it downward.
                    bool above = position == UIPopupList.Position.Above;
                    if (above)
                    {
                        _background.topAnchor.absolute = height;
                        _background.bottomAnchor.absolute = 0;
                        _background.bottomAnchor.relative = _background.topAnchor.relative = 1;
                    }
                    else
                    {
                        _background.bottomAnchor.relative = _background.topAnchor.relative = 0;
                        _background.bottomAnchor.absolute = -height;
                        _background.topAnchor.absolute = 0;
                    }

                    // Positions only the first item; later items chain below it in InitializeItem.
                    // With height 224, inset 24 and item height 40, the offset is (224 - 24 - 40)
                    // / 2 = 80.
                    listDropDownItem.SetLocalPosition(0, (height - indent - listDropDownItem.Height)/2f);
                }

                last = listDropDownItem;
            }
        }

        /// <summary>
        /// Sets the caption, closes the list and marks as selected each item whose model equals the
        /// given one.
        /// </summary>
        public void Update(T model, string name)
        {
            _button.Label.text = name;
            SetDropDownState(false);
            foreach (var item in _list)
            {
                item.Selected = item.Model.Equals(model);
            }
        }

        protected virtual void InitializeItem(IDropDownItem<T> last, IDropDownItem<T> listDropDownItem, int index)
        {
            // The first item has no predecessor and is positioned by Initialize instead. Each
            // later item goes directly below the previous one, spaced by its height.
            if (last != null)
            {
                listDropDownItem.SetAfter(SetAfterDirection.Bottom, last, last.Height);
            }

            listDropDownItem.SetAnchor(_lightGreyBackground.transform);
            listDropDownItem.Clicked += DropDownItemOnClicked;
        }

        protected virtual void SetDropDownState(bool value)
        {
            // Returns when the panel is already in the requested state, so the event fires only on
            // a real change and before the panel toggles.
            if (_itemUIPanel.gameObject.activeSelf == value) return;
            OnDropDownStateChanged(value);
            _itemUIPanel.gameObject.SetActive(value);
        }

        private void OnClicked(T obj)
        {
            Action<T> handler = Clicked;
            if (handler != null) handler(obj);
        }

        private void OnDropDownStateChanged(bool state)
        {
            Action<bool> handler = DropDownStateChanged;
            if (handler != null) handler(state);
        }
    }
}
