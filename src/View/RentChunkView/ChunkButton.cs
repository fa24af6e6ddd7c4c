/*
 * Map-chunk button for renting. Its color shows the chunk's rent status or its selection; a click
 * toggles selection when the status allows it and always raises Clicked, and holding the button
 * raises LongPressed with the chunk position. Hold time is measured on the tools service's
 * time-controller tick: Pressed records the press time, each tick compares it with Time.time, and
 * releasing resets the stages and hides the frame. Initialize places and sizes the button, and
 * Release unsubscribes from the tick.
 */
using System;
using System.Collections.Generic;
using Planet.Enums.View;
using Planet.Service.Tools;
using Planet.Tools.Map;
using Planet.Tools.NGUIExtensions;
using Planet.View.Game.Shared;
using UnityEngine;
using Uniject;
using Uniject.Impl;
using Uniject.Interface;

namespace Planet.View.RentChunkView
{
    public class ChunkButton : RuntimeInstantiatedItem, IChunkButton
    {
        /// <summary>
        /// Seconds of holding before LongPressed fires; LongClickDetected is the earlier point at
        /// which the frame appears.
        /// </summary>
        private const float LongClickDuration = 2f;
        private const float LongClickDetected = 1f;

        [Specify]
        private UIButtonAdv _button;

        private readonly Color _availableColor = new Color32(255, 255, 255, 255);

        [Specify]
        private UISprite _sprite;

        [Specify]
        private UIWidget _spriteWidget;
        private readonly Color _rentedByCurrentPlayerColor = new Color32(200, 200, 0, 255);

        private readonly Color _rentedByOtherPlayerColor = new Color32(150, 60, 60, 255);

        private readonly Color _selectedColor = new Color32(70, 200, 90, 255);

        private readonly Color _spawnZoneColor = new Color32(34, 12, 77, 255);

        private readonly Color _nonRentable = new Color32(64, 42, 107, 255);

        private readonly Color _bonusChunkColor = new Color32(102, 216, 236, 255);

        private readonly IToolsService _toolsService;

        [Specify("Frame")]
        private GameObject _frame;

        private Enums.View.ChunkRentStatus _rentability = Enums.View.ChunkRentStatus.NonRentable;

        [Specify("Frame")]
        private UIWidget _frameWidget;

        private bool _isSelected;

        // last time pressed, negative value = untouched
        private float _lastPress = -1;

        /// <summary>
        /// Each flag makes its stage fire only once per hold; both are cleared when the button is
        /// released.
        /// </summary>
        private bool _longPressStartedEventSent;
        private bool _longPressEventSent;

        private bool _pressed;
        private Vector2i _chunkPosition;

        public ChunkButton([Resource("Prefabs/View/Game/ChunkButton")] TestableGameObject obj, IToolsService toolsService)
            : base(obj)
        {
            _toolsService = toolsService;
            _button.Clicked += ButtonOnClicked;
            _button.Pressed += ButtonOnPressed;

            _sprite.color = _availableColor;
            _frame.SetActive(false);
            _toolsService.TimeController.Tick += TimeControllerOnTick;
        }

        private void TimeControllerOnTick()
        {
            // Example: pressed at 10.0 s, a tick at 11.2 s shows the frame, a tick at 12.1 s
            // raises LongPressed, and later ticks do nothing until release.
            if (!_pressed)
                return;
            var pressDuration = Time.time - _lastPress;

            // The comparisons are strict, so a hold of exactly 1 s does not yet show the frame.
            if (pressDuration > LongClickDetected && !_longPressStartedEventSent)
            {
                _longPressStartedEventSent = true;
                _frame.SetActive(true);
            }
            if (pressDuration > LongClickDuration && !_longPressEventSent)
            {
                _longPressEventSent = true;
                OnLongPressed(_chunkPosition);
            }
        }

        private void ButtonOnPressed(bool pressed)
        {
            _pressed = pressed;
            if (_pressed)
            {
                _lastPress = Time.time;
            }
            else
            {
                // Resetting both stages and hiding the frame lets the next hold start fresh, even
                // after a hold that reached LongPressed.
                _lastPress = -1;
                _longPressStartedEventSent = false;
                _longPressEventSent = false;
                _frame.SetActive(false);
            }
        }

        public event Action<IChunkButton> Clicked;

        public event Action<Vector2i> LongPressed;

        public Enums.View.ChunkRentStatus Rentability
        {
            get { return _rentability; }
            set
            {
                // Setting the status always repaints, which replaces the selected color; every
                // status except AvailableForRent also clears the selection.
                _rentability = value;
                UpdateColor();
            }
        }

        public bool Selected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                // Deselecting repaints from the status instead of restoring a saved color.
                if (_isSelected)
                    SetButtonColor(_selectedColor);
                else
                    UpdateColor();
            }
        }

        public void Initialize(ITransform buttonsContainer, Vector2i chunkPosition, Vector3 screeenPosition, float size)
        {
            _chunkPosition = chunkPosition;
            Initialize(buttonsContainer, Obj.name);
            // Sprite and frame get the same size, and the position is local to the container.
            _spriteWidget.SetVector2Scale(size);
            _frameWidget.SetVector2Scale(size);
            Obj.Transform.LocalPosition = screeenPosition;
        }

        private void ButtonOnClicked()
        {
            // Selection toggles only for AvailableForRent, RentedByCurrentPlayer and BonusChunk,
            // while Clicked is raised for every status, selectable or not.
            if (_rentability != Enums.View.ChunkRentStatus.RentedByOtherPlayer &&
                _rentability != Enums.View.ChunkRentStatus.SpawnZone && _rentability != Enums.View.ChunkRentStatus.NonRentable)
                Selected = !_isSelected;

            var handler = Clicked;
            if (handler != null) handler(this);
        }

        private void SetButtonColor(Color color)
        {
            // Every button state gets the same color, so hover, press and disabled states do not
            // change the tint.
            _sprite.color = color;
            _button.SelectedColor = color;
            _button.disabledColor = color;
            _button.hover = color;
            _button.pressed = color;
            _button.defaultColor = color;
        }

        private void UpdateColor()
        {
            // Every status except AvailableForRent also resets _isSelected, so only available
            // chunks keep a selection; an unknown status throws.
            switch (_rentability)
            {
                case Enums.View.ChunkRentStatus.AvailableForRent:
                    SetButtonColor(_availableColor);
                    break;
                case Enums.View.ChunkRentStatus.NonRentable:
                    _isSelected = false;
                    SetButtonColor(_nonRentable);
                    break;
                case Enums.View.ChunkRentStatus.RentedByCurrentPlayer:
                    _isSelected = false;
                    SetButtonColor(_rentedByCurrentPlayerColor);
                    break;
                case Enums.View.ChunkRentStatus.RentedByOtherPlayer:
                    _isSelected = false;
                    SetButtonColor(_rentedByOtherPlayerColor);
                    break;
                case Enums.View.ChunkRentStatus.SpawnZone:
                    _isSelected = false;
                    SetButtonColor(_spawnZoneColor);
                    break;
                case Enums.View.ChunkRentStatus.BonusChunk:
                    _isSelected = false;
                    SetButtonColor(_bonusChunkColor);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Protected and virtual, so a subclass can change how LongPressed is raised.
        /// </summary>
        protected virtual void OnLongPressed(Vector2i chunkPosition)
        {
            var handler = LongPressed;
            if (handler != null) handler(chunkPosition);
        }

        public override IList<IReleasable> Release()
        {
            // The time controller holds this button through Tick, so removing the handler stops
            // ticks from reaching a released button.
            _button.Clicked -= ButtonOnClicked;
            _button.Pressed -= ButtonOnPressed;
            _toolsService.TimeController.Tick -= TimeControllerOnTick;
            return base.Release();
        }
    }
}
