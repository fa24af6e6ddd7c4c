/*
 * Drives a HUD panel that shows a chunk's rent time-to-live text, a drop-down of rent actions and
 * a badge counting expired chunks. The label is coloured by rent status, and drop-down clicks and
 * open/close changes are re-raised as this view's own events. When the drop-down opens, the dead
 * area grows to cover the list and the badge moves onto the ChunkList item found by
 * SetDropDownListItems. When it closes, both return to their defaults. The closed dead area is
 * re-captured on each widget change, so the open area is always derived from the current layout.
 */
using System;
using System.Collections.Generic;
using Planet.Enums.View;
using Planet.Service.Localization;
using Planet.Tools;
using Planet.Tools.NGUIExtensions;
using Planet.View.Shared.DropDown;
using Planet.View.Shared.DropDown.DropDownItem;
using Uniject;
using Uniject.Impl;
using Uniject.Interface;
using UnityEngine;

namespace Planet.View.Game.HUD.TTL
{
    internal class TTLView : WidgetView, ITTLView
    {
        /// <summary>
        /// Raised with the clicked item's type before the drop-down is closed.
        /// </summary>
        public event Action<RentChunkButtonType> DropDownItemClicked;
        /// <summary>
        /// Forwards the drop-down's state. True is handled as open: the dead area grows and the
        /// badge moves into the list.
        /// </summary>
        public event Action<bool> DropDownStateChange;

        public ITransform DropDownTransform { get; private set; }

        [Specify("Button/Items/Background")]
        private UISprite _backgroundItems;

        [Specify("Button", CreateIfMissing = true)]
        private DropDown<RentChunkButtonType> _dropDown;

        [Specify("ExpiredChunks")]
        private UISprite _expiredChunks;

        [Specify("ExpiredChunks/ExpiredChunksLabel")]
        private UILabel _expiredChunksLabel;

        [Specify("Background")]
        private GameObject _ttlBackground;

        [Specify("Frame")]
        private UISprite _ttlFrame;

        [Specify("Label")]
        private UILabel _ttlLabel;

        private readonly Color _availableColor = (Color) new Color32(255, 255, 255, 255);
        private readonly Color _rentedByCurrentPlayerColor = (Color) new Color32(70, 200, 90, 255);
        private readonly Color _rentedByOtherPlayerColor = (Color) new Color32(150, 60, 60, 255);
        private readonly Color _spawnZoneColor = (Color) new Color32(200, 60, 60, 255);

        /// <summary>
        /// Badge position and width from the prefab, read once in the constructor.
        /// UpdateExpiredChunksIndicator offsets from them as the badge widens.
        /// </summary>
        private readonly float _defaultLeftPosition;
        private readonly float _defaultTopPosition;
        private readonly ITransform _defaultTransform;
        private readonly int _defaultWidth;

        private readonly ITransform _expiredTransform;

        /// <summary>
        /// Mirrors the last drop-down state and picks the badge's parent.
        /// </summary>
        private bool _attachToDropDown;
        /// <summary>
        /// Dead area of the closed panel, re-captured in WidgetOnChange; the open-state area is
        /// built from it.
        /// </summary>
        private Rect _defaultDeadArea;
        private int _expiredChunksCount;
        /// <summary>
        /// Transform of the ChunkList drop-down item. It keeps its previous value, or null, when a
        /// list has no such item.
        /// </summary>
        private ITransform _parent;

        public TTLView([Resource("Prefabs/View/Game/HUD/TTL", ScenePath = "UI Root/Game/HUD")] TestableGameObject obj, ILocalizationService localizationService)
            : base(obj, localizationService)
        {
            _dropDown.Clicked += DropDownOnClicked;
            _dropDown.DropDownStateChanged += DropDownOnDropDownStateChanged;

            DropDownTransform = _dropDown.ItemsTransform;

            _defaultLeftPosition = _expiredChunks.transform.localPosition.x;
            _defaultTopPosition = _expiredChunks.transform.localPosition.y;
            _defaultWidth = _expiredChunks.width;
            _expiredTransform = new UnityTransform(_expiredChunks.gameObject);

            _defaultTransform = Obj.Transform;

            SetAnchorNull = false;
        }

        public override IList<IReleasable> Release()
        {
            DropDownItemClicked = null;
            DropDownStateChange = null;
            return base.Release();
        }

        public void HideDropDown()
        {
            _dropDown.Close();
        }

        public void Initialize(bool rentEnabled)
        {
            _ttlFrame.enabled = rentEnabled;
            _dropDown.Enabled = rentEnabled;
        }

        public void SetDropDownListItems(List<IDropDownItem<RentChunkButtonType>> list, bool hideDropDown = false)
        {
            _dropDown.Initialize(list, UIPopupList.Position.Below);
            _backgroundItems.SetAnchor(_ttlBackground);

            // The first ChunkList item becomes the badge's parent while the list is open.
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].Model != RentChunkButtonType.ChunkList)
                {
                    continue;
                }

                _parent = list[i].Obj.Transform;
                break;
            }

            if (hideDropDown)
            {
                _dropDown.Close();
            }

            _dropDown.Obj.Transform.Transform.ChangeLabelFont(LocalizationService.LabelFont);
        }

        public void UpdateExpiredChunksIndicator(int expiredChunksCount)
        {
            // The count is kept so that opening or closing the drop-down can redraw the badge
            // without a new value.
            _expiredChunksCount = expiredChunksCount;
            UpdateExpiredChunksIndicator();
        }

        public void UpdateHudColors(Color color)
        {
            _ttlFrame.color = color;
            _ttlLabel.color = color;
        }

        public void UpdateTTLInfo(string ttl, ChunkRentStatus rentStatus = ChunkRentStatus.AvailableForRent)
        {
            _ttlLabel.text = ttl;

            // BonusChunk shares the current-player colour and NonRentable the available colour. A
            // status that matches no case keeps the previous colour.
            switch (rentStatus)
            {
                case ChunkRentStatus.AvailableForRent:
                case ChunkRentStatus.NonRentable:
                    _ttlLabel.color = _availableColor;
                    break;
                case ChunkRentStatus.RentedByCurrentPlayer:
                case ChunkRentStatus.BonusChunk:
                    _ttlLabel.color = _rentedByCurrentPlayerColor;
                    break;
                case ChunkRentStatus.RentedByOtherPlayer:
                    _ttlLabel.color = _rentedByOtherPlayerColor;
                    break;
                case ChunkRentStatus.SpawnZone:
                    _ttlLabel.color = _spawnZoneColor;
                    break;
            }
        }

        /// <summary>
        /// Closed first so the panel is never shown with the list open.
        /// </summary>
        public override void Show()
        {
            _dropDown.Close();
            base.Show();
        }

        public override void SetScale(float scale)
        {
            base.SetScale(scale);

            // At scale 1 the anchors are left alone. Example with height 60, width 205 and scale
            // 0.9: bottom drops by (int)6 = 6, and left and right each drop by (int)10.25 = 10.
            if (scale != 1f)
            {
                AnchorAdvanced anchors = Widget.GetAnchorsAdvanced();
                anchors.BottomAbsolute -= (int) (Widget.height*(1f - scale));
                anchors.LeftAbsolute -= (int) (Widget.width*(1f - scale)*0.5f);
                anchors.RightAbsolute -= (int) (Widget.width*(1f - scale)*0.5f);
                Widget.SetAnchorAdvanced(anchors);
            }
        }

        private void DropDownOnClicked(RentChunkButtonType buttonType)
        {
            if (DropDownItemClicked != null)
            {
                DropDownItemClicked(buttonType);
            }

            _dropDown.Close();
        }

        private void DropDownOnDropDownStateChanged(bool state)
        {
            _attachToDropDown = state;
            // Open area example: default (10, 500, 120, 40) with a list background height of 150
            // gives y 350 and height 190. The width becomes the list background's scaled width in
            // screen pixels.
            DeadArea = state
                ? new Rect(_defaultDeadArea.x,
                    _defaultDeadArea.y - _dropDown.GetBackgroundHeight(),
                    _backgroundItems.width*_backgroundItems.transform.localScale.x.ToScreenPixels(),
                    _defaultDeadArea.size.y + _dropDown.GetBackgroundHeight())
                : _defaultDeadArea;

            // Listeners hear the new state before the badge is moved to its new parent.
            OnDropDownStateChanged(state);
            UpdateExpiredChunksIndicator();
        }

        protected override void WidgetOnChange()
        {
            base.WidgetOnChange();

            // Runs after the base recomputes DeadArea, so the saved default matches the new
            // layout.
            _defaultDeadArea = DeadArea;
        }

        private void OnDropDownStateChanged(bool state)
        {
            if (DropDownStateChange != null)
            {
                DropDownStateChange(state);
            }
        }

        private void UpdateExpiredChunksIndicator()
        {
            // Hidden at zero, where the early return also skips sizing.
            _expiredChunks.gameObject.SetActive(_expiredChunksCount > 0);

            if (_expiredChunksCount == 0)
            {
                return;
            }

            _expiredChunksLabel.text = _expiredChunksCount.ToString();
            int backgroundWidth = _expiredChunksLabel.width;
            // The badge is the label width plus 40. A label of 22 gives 62, and with a default
            // width of 50 the offset (62 - 50) / 4 is 3.
            int calculatedWidth = backgroundWidth + 40;
            _expiredChunks.width = calculatedWidth;
            _expiredTransform.Transform.gameObject.SetActive(false);

            if (!_attachToDropDown)
            {
                _expiredTransform.Parent = _defaultTransform;
                // Closed: back under the panel root, placed 3 right of its default x in that
                // example.
                _expiredChunks.gameObject.transform.localPosition = new Vector3(_defaultLeftPosition + (calculatedWidth - _defaultWidth) / 4f, _defaultTopPosition,
                    _expiredChunks.transform.localPosition.z);
            }
            else
            {
                _expiredTransform.Parent = _parent;
                // Open: under the ChunkList item at x = 90 minus that offset (87 in the example)
                // and y 0.
                _expiredChunks.gameObject.transform.localPosition = new Vector3(90f - (calculatedWidth - _defaultWidth) / 4f, 0, _expiredChunks.transform.localPosition.z);
            }

            _expiredTransform.Transform.gameObject.SetActive(true);
        }
    }
}
