/*
 * Turns scene fog off while UI-layer cameras render and restores it afterwards, using the global
 * per-camera render callbacks, which fire for every camera.
 */
using Planet.Model.Environment;
using Planet.Tools.Extensions;
using Uniject;
using Uniject.Impl;
using UnityEngine;

namespace Planet.View.Game
{
    public class CameraFogDisabler : TestableComponent, ICameraFogDisabler
    {
        private IRender _renderSettings;
        private bool _prevState;
        private int _mask;

        public CameraFogDisabler(
            [Specify(Path = "UI Root/Camera")] TestableGameObject obj,
            IRender renderSettings)
            : base(obj)
        {
            _renderSettings = renderSettings;
            _mask = LayerMask.GetMask("UI");
            
            Camera.onPreRender += OnPreRender;
            Camera.onPostRender += OnPostRender;
        }

        public void OnPreRender(Camera camera)
        {
            // Operator precedence makes this (1 << layer) & mask; e.g. if UI were layer 5, the
            // mask is 32 and only cameras on layer 5 pass.
            if ((1 << camera.gameObject.layer & _mask) == 0)
            {
                return;
            }
            _prevState = _renderSettings.Fog;
            _renderSettings.Fog = false;
        }

        public void OnPostRender(Camera camera)
        {
            if ((1 << camera.gameObject.layer & _mask) == 0)
            {
                return;
            }
            _renderSettings.Fog = _prevState;
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            // These callbacks are static, so they must be removed here or they keep calling into
            // this destroyed component.
            Camera.onPreRender -= OnPreRender;
            Camera.onPostRender -= OnPostRender;
        }
    }
}
