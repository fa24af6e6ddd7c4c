/*
 * Applies a screen distortion while a nausea status effect is active. It hooks the global camera
 * pre-render and post-render events: before each non-UI camera renders, its output is redirected
 * into an off-screen render texture. After each render the target is reset, and when the main
 * camera finishes, that texture is blitted to the screen through the distortion material. The
 * strength ramps up over the first 40 ticks of the effect and down over the last 40. Update sets
 * or clears the tracked effect, and OnDestroy unhooks the events and frees the texture.
 */
using Planet.Model.StatusEffects;
using Planet.Service.Tools;
using Uniject;
using Uniject.Impl;
using UnityEngine;

namespace Planet.View.Game.Survival
{
    public class NauseaStatusEffectView : TestableComponent, INauseaStatusEffectView
    {
        [Specify("")] private Camera _camera;

        private readonly Material _distortionMaterial;
        private readonly IToolsService _toolsService;
        private readonly RenderTexture _renderTexture;
        private StatusEffect _statusEffect;
        private const float _maxDistortion = 0.18f;
        private const float _distortionSpeed = 5f;
        private const float _fadeTime = 2f;
        private const int _fadeTicks = 40;
        private long _duration;
        private int _halfDuration;
        private int _distortionRatio;

        public NauseaStatusEffectView([Specify(Path = "Head/Camera/Main Camera")] TestableGameObject obj,
            [Resource("Materials/Distortion")] Material distortionMaterial, IToolsService toolsService) :
            base(obj)
        {
            // Sized from the camera's pixel size at construction, with a 16-bit depth buffer; it
            // is not resized afterwards.
            _renderTexture = new RenderTexture(_camera.pixelWidth, _camera.pixelHeight, 16);
            _renderTexture.Create();
            _distortionMaterial = distortionMaterial;
            _toolsService = toolsService;
            _distortionMaterial.SetFloat("_Speed", _distortionSpeed);
            Camera.onPreRender += OnPreRender;
            Camera.onPostRender += OnPostRender;
        }
        
        public void Update(StatusEffect statusEffect)
        {
            // The first effect passed in is kept; later non-null calls recompute the duration from
            // that stored effect, and null clears it.
            if (_statusEffect == null || statusEffect == null)
            {
                _statusEffect = statusEffect;
            }

            if (statusEffect != null)
            {
                // Total length from activation to expected end: started at tick 100, now 160, with
                // 40 ticks left gives 100.
                _duration = _toolsService.TimeController.Ticks + _statusEffect.TicksLeft - _statusEffect.StartActivateTime;
                _halfDuration = (int) _duration / 2;
            }
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            Camera.onPreRender -= OnPreRender;
            Camera.onPostRender -= OnPostRender;
            _renderTexture.Release();
            Object.Destroy(_renderTexture);
        }
        
        public void OnPostRender(Camera camera)
        {
            if (!Enabled || _statusEffect == null)
            {
                return;
            }

            // The target texture is cleared for every camera, including UI cameras that were never
            // redirected.
            camera.targetTexture = null;

            if (camera == _camera)
                ProcessImage();
        }

        public void OnPreRender(Camera camera)
        {
            if (!Enabled || _statusEffect == null)
            {
                return;
            }

            var mask = LayerMask.GetMask("UI", "ToolUI");
            // Cameras on the UI or ToolUI layers are skipped so they keep rendering straight to
            // the screen on top of the distorted image.
            if ((1 << camera.gameObject.layer & mask) != 0) return;

            camera.targetTexture = _renderTexture;
        }

        private void ProcessImage()
        {
            if (!Enabled || _statusEffect == null)
            {
                return;
            }
            var curTime = _toolsService.TimeController.Ticks;
            var remainsTicks = (int) (_statusEffect.StartActivateTime + _duration - curTime);
            // ratio = clamp(|remains - half| - (half - 40), 0, 40). With a duration of 100 this
            // gives 40 at the start and end, 20 at 80 ticks remaining, and 0 from the middle
            // outward.
            _distortionRatio = MathU.Clamp(MathU.Abs(remainsTicks - _halfDuration) - (_halfDuration - _fadeTicks), 0,
                _fadeTicks);
            // The ratio is inverted, so distortion goes from 0 at ratio 40 to 0.18 at ratio 0; 20
            // gives 0.09.
            var distortion = (_maxDistortion * (1f - _distortionRatio / (float) _fadeTicks));
            // At maximum distortion the scale is 1 - 0.36 = 0.64.
            var scale = (1f - distortion * 2);
            _distortionMaterial.SetFloat("_Distortion", distortion);
            _distortionMaterial.SetFloat("_Scale", scale);
            // A null destination makes Graphics.Blit draw to the screen.
            Graphics.Blit(_renderTexture, null, _distortionMaterial);
        }
    }
}
