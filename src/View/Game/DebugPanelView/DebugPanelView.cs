/*
 * Shows an on-screen debug panel, kept only in debug builds, with an FPS reading refreshed once a
 * second and task counts pushed in through Update. Double-clicking its collider toggles the panel
 * between visible and transparent. The choice is saved in PlayerPrefs under DEBUG_INFO, where a
 * missing key means visible. Subclasses hook ShowFPS to see each reading.
 */
using Planet.Service.Localization;
using Planet.Tools;
using Planet.Tools.NGUIExtensions;
using Uniject;
using Uniject.Impl;
using Uniject.Interface;
using UnityEngine;

namespace Planet.View.Game.DebugPanelView
{
    internal class DebugPanelView : View, IDebugPanelView
    {
        [Specify("Background")] private UISprite _backgroundSprite;
        [Specify("ColliderWidget")] private UIWidget _colliderWidget;
        [Specify("FPSLabel")] private UILabel _fpsLabel;
        [Specify("PoolsLabel")] private UILabel _poolsLabel;
        [Specify("ThreadsLabel")] private UILabel _threadsLabel;

        private readonly Color _initialBackgroundColor;
        private readonly Color _initialLabelColor;
        private readonly Color _transparentColor = new Color(0, 0, 0, 0);

        private float _lastTime;
        private float _accum;
        private float _fps;
        private int _frames;
        private bool _enabled = true;

        public DebugPanelView(
            [Resource("Prefabs/View/Game/DebugPanel",
                ScenePath = "UI Root/Game/Toolbox")] TestableGameObject obj,
            IUnityEventService eventService, ILocalizationService localizationService) 
            : base(obj, localizationService)
        {
            // Outside debug builds the object is destroyed and nothing is wired up, so no frame
            // handler runs.
            if (!Debug.isDebugBuild)
            {
                Obj.Destroy();
                return;
            }

            _poolsLabel.gameObject.SetActive(false);
            UIEventListener.Get(_colliderWidget.gameObject).onDoubleClick += a => BackgroundOnDoubleClick();
            _initialBackgroundColor = _backgroundSprite.color;
            _initialLabelColor = _fpsLabel.color;
            // Hiding only makes the colours transparent while the widgets stay active, so a
            // double-click can turn the panel back on.
            if (PlayerPrefs.GetInt("DEBUG_INFO", 1) == 0)
            {
                SetEnabled(false);
            }

            eventService.Update += EventServiceOnUpdate;
        }

        public void SetAnchor(Transform transform)
        {
            _backgroundSprite.SetUnifiedAnchor(transform, new[] {0, 0, 0, 30}, NGUIExtensions.AnchorRelative.LeftRightTop);
        }

        public void Update(int tasksCount, int main, int mainMove, int highest, int high, int normal)
        {
            _threadsLabel.text = string.Format("Tasks: {0}, {1}, {2}, {3}, {4}, {5}", tasksCount, main, mainMove, highest, high, normal);
        }

        public override void OnDestroy()
        {
            OnDestroyed();
        }

        private void EventServiceOnUpdate()
        {
            if (!IsShown || _enabled == false)
            {
                return;
            }

            // Sums the instantaneous rate per frame and keeps the running mean in _fps. The mean
            // is shown once Time.time is a second past the last display, which first happens one
            // second into play.
            _accum += Time.timeScale / Time.deltaTime;

            ++_frames;
            _fps = _accum / _frames;

            if (Time.time - _lastTime < 1.0f)
            {
                return;
            }

            _lastTime = Time.time;

            ShowFPS(_fps);
        }

        protected virtual void ShowFPS(float fps)
        {
            // Below 10 is red, below 29.9 yellow, otherwise white; e.g. a mean of 25 turns the
            // label yellow.
            _fpsLabel.color = _fps < 10f ? Color.red : _fps < 29.9 ? Color.yellow : Color.white;
            _fpsLabel.text = $"FPS: {_fps:F1}";
            
            // Resetting here starts the next one-second window, so overrides must call this base
            // method.
            _accum = 0.0f;
            _frames = 0;
        }

        private void BackgroundOnDoubleClick()
        {
            SetEnabled(!_enabled);
            // Stores 1 for visible and 0 for hidden, matching the check in the constructor.
            PlayerPrefs.SetInt("DEBUG_INFO", _enabled ? 1 : 0);
        }

        private void SetEnabled(bool enable)
        {
            _enabled = enable;
            _backgroundSprite.color = _enabled ? _initialBackgroundColor : _transparentColor;
            _fpsLabel.color = _enabled ? _initialLabelColor : _transparentColor;
            _poolsLabel.color = _enabled ? _initialLabelColor : _transparentColor;
            _threadsLabel.color = _enabled ? _initialLabelColor : _transparentColor;
        }
    }
}
