/*
 * Shows a frames-per-second label, driven by the Unity update event and only counting while the
 * view is shown.
 */
using Planet.Service.Localization;
using Planet.Tools.NGUIExtensions;
using static Planet.Tools.NGUIExtensions.NGUIExtensions;
using Uniject;
using Uniject.Impl;
using UnityEngine;

namespace Planet.View.Game.HUD.FPS
{
    public class FPSView : View, IFPSView
    {
        [Specify("Label")]
        private UILabel _fpsLabel;
        [Specify]
        private UISprite _widget;
        private float _accum;
        private float _fps;
        private int _frames;
        private float _lastTime;

        public FPSView(
            [Resource("Prefabs/View/Game/HUD/FPS", ScenePath = "UI Root/Game/HUD")] TestableGameObject obj,
            IUnityEventService eventService, ILocalizationService localizationService)
            : base(obj, localizationService)
        {
            eventService.Update += EventServiceOnUpdate;
        }

        public void SetAnchor(AnchorAdvanced anchor)
        {
            _widget.SetAnchorAdvanced(anchor);
        }

        public UISprite Widget
        {
            get { return _widget; }
        }

        /// <summary>
        /// Each frame adds timeScale/deltaTime and averages over the frames counted. At most once
        /// per second of Time.time, the label is coloured and written, and the average restarts.
        /// Example: 0.02 s frames at timeScale 1 average 50 and show white; 0.05 s gives 20,
        /// yellow; below 10 is red. _lastTime starts at 0, so nothing is written before Time.time
        /// reaches 1.
        /// </summary>
        private void EventServiceOnUpdate()
        {
            if (!IsShown)
                return;
            _accum += Time.timeScale / Time.deltaTime;
            _frames++;
            _fps = _accum / _frames;
            if (Time.time - _lastTime < 1f)
                return;
            _lastTime = Time.time;
            _fpsLabel.color = _fps < 10 ? Color.red : _fps < 29.9 ? Color.yellow : Color.white;
            _fpsLabel.text = string.Format("FPS: {0:0}", _fps);
            _fpsLabel.fontSize = 26;
            _fpsLabel.overflowMethod = UILabel.Overflow.ResizeFreely;
            _accum = 0;
            _frames = 0;
        }
    }
}
