/*
 * Drives a two-button HUD control for capturing media: one button cycles between photo and video
 * mode, and the other performs the current action and raises ActionPerformed with the matching
 * MediaShareAction. Mode and recording state are kept in two integer indices, which pick sprite
 * names from string arrays built per platform in the constructor. In video mode each press of the
 * action button raises the event and then toggles between the Rec and Stop sprites. Blinking is a
 * TweenColor on the action button, switched on while recording and off again with the saved
 * default color restored. Until EnableRecordingVideo is called, the action button sits at the
 * switch button's position.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Planet.Service.Localization;
using Planet.Tools;
using Planet.Tools.Extensions;
using Planet.Tools.NGUIExtensions;
using UnityEngine;
using Uniject;
using Uniject.Impl;
using Uniject.Interface;

namespace Planet.View.Game.HUD.MediaShare
{
	internal class MediaShareView : WidgetView, IMediaShareView
    {
        private enum ActionMode
        {
            Photo = 0,
            Video = 1
        }

        private enum VideoMode
        {
            Rec = 0,
            Stop = 1
        }

        [Specify("ActionButton")]
        private UIButtonAdv _actionButton;

        [Specify("ActionSwitchButton")]
        private UIButtonAdv _actionSwitchButton;

        /// <summary>
        /// Resolved from the same ActionButton object as _actionButton; enabling or disabling this
        /// tween is how StartBlinkingButton and StopBlinkingButton turn blinking on and off.
        /// </summary>
        [Specify("ActionButton")]
        private TweenColor _tweenColor;

        /// <summary>
        /// Sprite names for the switch button, indexed by _currentModeIndex; the order must match
        /// the ActionMode values, and the length sets how many modes SetNextActionMode cycles
        /// through.
        /// </summary>
        private readonly string[] _modes = new[] { "MediaShare/PhotoMode", "MediaShare/VideoMode" };

        private readonly Color _actionButtonDefaultColor;
        private readonly Vector3 _actionButtonInitialPosition;
        private readonly Vector3 _actionSwitchButtonInitialPosition;
        private readonly string _photo;
        /// <summary>
        /// Rec and Stop sprite names at indices matching VideoMode, filled per platform in the
        /// constructor.
        /// </summary>
        private readonly string[] _videoModes;

        private ActionMode CurrentMode
        {
            get { return (ActionMode)_currentModeIndex; }
        }

        private VideoMode CurrentVideoMode
        {
            get { return (VideoMode)_currentVideoModeIndex; }
        }

        /// <summary>
        /// Both indices start at 0, so a new view is in Photo mode with video state Rec.
        /// </summary>
        private int _currentModeIndex;
        private int _currentVideoModeIndex;

        public event Action<MediaShareAction> ActionPerformed;

        public MediaShareView([Resource("Prefabs/View/Game/HUD/MediaShare", ScenePath = "UI Root/Game/HUD")] TestableGameObject obj
            , ILocalizationService localizationService) : base(obj, localizationService)
        {
            float widthToHeightRatio;

            string photoPrefix;

            // Apple platforms use a square action button and others a narrow one; e.g. a
            // background height of 64 elsewhere gives a width of (int)(64 * 0.46875) = 30.
            switch (DeviceInfo.Platform)
            {
                case DeviceInfo.PlatformType.OSX:
                case DeviceInfo.PlatformType.iOS:
                    photoPrefix = "MediaShare/iOS/";
                    widthToHeightRatio = 1f;
                    break;

                default:
                    photoPrefix = "MediaShare/Android/";
                    widthToHeightRatio = 0.46875f;
                    break;
            }

            _photo = string.Format("{0}Photo", photoPrefix);
            _videoModes = new[]
                          {
                              string.Format("{0}Rec", photoPrefix)
                              , string.Format("{0}Stop", photoPrefix)
                          };

            // Initial positions are captured before anything moves, so EnableRecordingVideo and
            // SetOffset can restore them.
            _actionButtonInitialPosition = _actionButton.GetLocalPosition();
            _actionSwitchButtonInitialPosition = _actionSwitchButton.GetLocalPosition();
            // Until EnableRecordingVideo runs, the action button takes the switch button's place.
            _actionButton.SetLocalPosition(_actionSwitchButtonInitialPosition);

            _actionButton.Background.width = (int)(_actionButton.Background.height * widthToHeightRatio);

            _actionButton.Clicked += ActionButtonOnClicked;
            _actionSwitchButton.Clicked += ActionSwitchButtonOnClicked;

            SetCurrentActionButtonSprite();

            // Captured after the sprite is set; StopBlinkingButton writes this color back after
            // disabling the tween.
            _actionButtonDefaultColor = _actionButton.defaultColor;

            SetAnchorNull = false;
        }

        public void EnableRecordingVideo()
        {
            // Moves the action button back to its own slot and enables the switch button, which is
            // also what lets SetOffset take effect.
            _actionButton.SetLocalPosition(_actionButtonInitialPosition);
            _actionSwitchButton.Enabled = true;
        }

        public void ResetVideoRecording()
        {
            // Forces the Rec state without raising any event or touching the blink tween; only
            // normalSprite changes.
            _currentVideoModeIndex = 0;
            _actionButton.normalSprite = (_videoModes[_currentVideoModeIndex]);
        }

        public void SetOffset(bool enable)
        {
            // Offsets apply only once the switch button is enabled; otherwise both buttons keep
            // their current positions.
            if (!_actionSwitchButton.Enabled)
            {
                return;
            }

            if (enable)
            {
                // Places the two buttons 60 units apart, at x -30 and 30, on the switch button's
                // original row.
                _actionButton.SetLocalPosition(new Vector2(-30, _actionSwitchButtonInitialPosition.y));
                _actionSwitchButton.SetLocalPosition(new Vector2(30, _actionSwitchButtonInitialPosition.y));
                return;
            }

            _actionButton.SetLocalPosition(_actionButtonInitialPosition);
            _actionSwitchButton.SetLocalPosition(_actionSwitchButtonInitialPosition);
        }

        public void SetParent(Transform parent)
        {
            Widget.SetAnchor(parent);
        }

        public void Show(bool isVideoRecording)
        {
            // A recording in progress starts blinking; otherwise a view still in the Stop state is
            // flipped back to Rec and stops blinking, without raising StopRecording.
            if (isVideoRecording)
            {
                StartBlinkingButton();
            }
            else if (CurrentMode == ActionMode.Video && CurrentVideoMode == VideoMode.Stop)
            {
                SetNextVideoMode();
                StopBlinkingButton();
            }

            // base.Show is called non-virtually, so this does not loop back through the Show()
            // override below.
            base.Show();
        }

        public void StartBlinkingButton()
        {
            _tweenColor.enabled = true;
        }

        public void StopBlinkingButton()
        {
            _tweenColor.enabled = false;
            _actionButton.defaultColor = _actionButtonDefaultColor;
        }

        public void StopRecording()
        {
            // Has no effect outside video mode.
            if (CurrentMode != ActionMode.Video)
            {
                return;
            }

            // Only a view in the Stop state advances to Rec and raises StopRecording; blinking is
            // stopped in either case.
            if (CurrentVideoMode == VideoMode.Stop)
            {
                SetNextVideoMode();
                OnActionPerformed(MediaShareAction.StopRecording);
            }

            StopBlinkingButton();
        }

        public void Disable()
        {
            _actionButton.gameObject.SetActive(false);
            _actionSwitchButton.gameObject.SetActive(false);
        }

        /// <summary>
        /// Falls back to Show(false) so the view still appears, then logs an error because callers
        /// are expected to pass the recording state.
        /// </summary>
        public override void Show()
        {
            Show(false);
            SLogger.LogError(SLogger.LogComponents.GUI, "Use Show(bool) method!");
        }

        public override IList<IReleasable> Release()
        {
            // Drops all subscribers so no handler is called or kept referenced after release.
            ActionPerformed = null;
            return base.Release();
        }

        private void ActionButtonOnClicked()
        {
            MediaShareAction actionMode;

            // In video mode the action depends on the state: Rec raises StartRecording and starts
            // blinking, and Stop raises StopRecording and stops blinking.
            switch (CurrentMode)
            {
                case ActionMode.Photo:
                    actionMode = MediaShareAction.TakeScreenshot;
                    break;

                case ActionMode.Video:
                    switch (CurrentVideoMode)
                    {
                        case VideoMode.Rec:
                            actionMode = MediaShareAction.StartRecording;
                            StartBlinkingButton();
                            break;

                        case VideoMode.Stop:
                            actionMode = MediaShareAction.StopRecording;
                            StopBlinkingButton();
                            break;

                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }

            // The event fires before the state advances, so handlers still see the state from
            // before the click; e.g. a press in Rec raises StartRecording and only then switches
            // the sprite to Stop.
            OnActionPerformed(actionMode);
            if (CurrentMode == ActionMode.Video)
            {
                SetNextVideoMode();
            }
        }

        private void ActionSwitchButtonOnClicked()
        {
            SetNextActionMode();
        }

        protected virtual void OnActionPerformed(MediaShareAction actionMode)
        {
            // The delegate is copied to a local so it cannot change between the null check and the
            // call.
            var handler = ActionPerformed;
            if (handler != null)
            {
                handler(actionMode);
            }
        }

        protected override void WidgetOnChange()
        {
            // On Apple platforms the square button shrinks to fit a narrower widget; e.g. a widget
            // width of 50 with a 64-wide background sets both width and height to 50. Other
            // platforms keep their size.
            switch (DeviceInfo.Platform)
            {
                case DeviceInfo.PlatformType.OSX:
                case DeviceInfo.PlatformType.iOS:
                    if (Widget.width < _actionButton.Background.width)
                    {
                        _actionButton.Background.width = _actionButton.Background.height = Widget.width;
                    }
                    break;
            }

            base.WidgetOnChange();
        }

        private void SetCurrentActionButtonSprite()
        {
            string sprite;

            switch (CurrentMode)
            {
                case ActionMode.Photo:
                    sprite = _photo;
                    break;

                case ActionMode.Video:
                    // Video always starts on the Rec sprite; the video index is already 0 here
                    // because StopRecording turns Stop back to Rec before SetNextActionMode leaves
                    // video mode.
                    sprite = _videoModes[0];
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }

            // Sets both the normal sprite and the background sprite name, whereas SetNextVideoMode
            // and ResetVideoRecording set only normalSprite.
            _actionButton.normalSprite = _actionButton.Background.spriteName = (sprite);
        }

        private void SetNextActionMode()
        {
            // Stopping first means that switching away from video mode mid-recording raises
            // StopRecording and ends the blinking.
            StopRecording();

            // Cycles 0 → 1 → 0 over _modes.
            if (++_currentModeIndex >= _modes.Length)
            {
                _currentModeIndex = 0;
            }

            _actionSwitchButton.normalSprite = _modes[_currentModeIndex];

            SetCurrentActionButtonSprite();
        }

        private void SetNextVideoMode()
        {
            // Toggles between Rec (0) and Stop (1).
            if (++_currentVideoModeIndex >= _videoModes.Length)
            {
                _currentVideoModeIndex = 0;
            }

            _actionButton.normalSprite = (_videoModes[_currentVideoModeIndex]);
        }
    }
}
