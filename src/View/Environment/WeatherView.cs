/*
 * Drives the precipitation prefab. For a weather state it switches the rain, snow and splash
 * objects on or off, and it gives the rain renderer the thunderstorm material for storms. It
 * assigns the meshes used by the precipitation and splash particles, and it fades the alpha of the
 * three renderers' materials in or out with DOTween. Texture offsets and colors are read and
 * written on shared materials, so every renderer using those materials sees the change. FadeOut
 * reports completion through its callback when the rain tween ends. Release destroys the meshes
 * and the game object.
 */
namespace Planet.View.Environment
{
    using System.Collections.Generic;

    using DG.Tweening;

    using Planet.Enums.Environment;
    using Planet.Tools.Extensions;
    using Planet.View.Factory;

    using protocol;

    using UnityEngine;

    using Uniject;
    using Uniject.Impl;
    using Uniject.Interface;

    public class WeatherView: TestableComponent, IWeatherView
    {
        /// <summary>
        /// Length in seconds of every linear alpha tween started by FadeIn and FadeOut.
        /// </summary>
        private const float FadeDuration = 2f;
        /// <summary>
        /// Alpha that FadeIn brings the rain and splash materials to.
        /// </summary>
        private const float RainMaxAlphaValue = .5f;
        /// <summary>
        /// Alpha that FadeIn brings the snow material to.
        /// </summary>
        private const float ShowMaxAlphaValue = .7f;

        [Specify("Snow")]
        private readonly MeshFilter _snowMeshFilter;

        [Specify("Rain")]
        private readonly MeshFilter _rainMeshFilter;

        [Specify("Snow")]
        private readonly MeshRenderer _snowRenderer;

        [Specify("Rain")]
        private readonly MeshRenderer _rainRenderer;

        [Specify("RainSplash")]
        private readonly ParticleSystem _rainSplashParticleSystem;

        [Specify("RainSplash")]
        private readonly Renderer _rainSplashRenderer;

        /// <summary>
        /// ToggleWeatherState puts this material on the rain renderer for Rain, and the
        /// thunderstorm material for Thunderstorm.
        /// </summary>
        private readonly Material _defaultRainMaterial;
        private readonly Material _thunderRainMaterial;

        public WeatherView([Resource("Prefabs/Environment/Precipitation")]TestableGameObject obj, [Resource("Materials/Environment/DefaultRain")] Material defaultRainMaterial, [Resource("Materials/Environment/ThunderRain")] Material thunderRainMaterial) : base(obj)
        {
            _defaultRainMaterial = defaultRainMaterial;
            _thunderRainMaterial = thunderRainMaterial;
            // Moves the splash particle system to the world origin, whatever position it has in
            // the prefab.
            _rainSplashParticleSystem.transform.position = Vector3.zero;
        }

        /// <summary>
        /// Reads and writes the shared material, so every renderer using the same material gets the
        /// new offset.
        /// </summary>
        public Vector2 RainTextureOffset
        {
            get
            {
                return _rainRenderer.sharedMaterial.mainTextureOffset;
            }
            set
            {
                _rainRenderer.sharedMaterial.mainTextureOffset = value;
            }
        }

        /// <summary>
        /// Like RainTextureOffset, this acts on the shared snow material, so every renderer sharing
        /// it is affected.
        /// </summary>
        public Vector2 SnowTextureOffset
        {
            get
            {
                return _snowRenderer.sharedMaterial.mainTextureOffset;
            }
            set
            {
                _snowRenderer.sharedMaterial.mainTextureOffset = value;
            }
        }

        /// <summary>
        /// Rain and Thunderstorm share one branch and differ only in which material the rain
        /// renderer gets; both also enable the snow renderer. Clear disables all three objects. Any
        /// other state value changes nothing.
        /// </summary>
        public void ToggleWeatherState(pWeatherState weatherState)
        {
            switch (weatherState)
            {
                case pWeatherState.Thunderstorm:
                case pWeatherState.Rain:
                    _rainRenderer.sharedMaterial = weatherState == pWeatherState.Thunderstorm ? _thunderRainMaterial : _defaultRainMaterial;
                    _rainSplashParticleSystem.gameObject.SetActive(true);
                    _snowRenderer.gameObject.SetActive(true);
                    _rainRenderer.gameObject.SetActive(true);
                    break;

                case pWeatherState.Clear:
                    _snowRenderer.gameObject.SetActive(false);
                    _rainRenderer.gameObject.SetActive(false);
                    _rainSplashParticleSystem.gameObject.SetActive(false);
                    break;
            }
        }

        /// <summary>
        /// Toggles the whole prefab root, separately from the per-effect switches in
        /// ToggleWeatherState.
        /// </summary>
        public void SetActive(bool state)
        {
            Obj.SetActive(state);
        }

        /// <summary>
        /// The mesh goes to the filter that matches the weather type. Any other type is ignored and
        /// the mesh is not assigned anywhere.
        /// </summary>
        public void SetPrecipitationMesh(Mesh mesh, Enums.Environment.WeatherType weatherType)
        {
            switch (weatherType)
            {
                case Enums.Environment.WeatherType.Snow:
                    _snowMeshFilter.mesh = mesh;
                    break;
                case Enums.Environment.WeatherType.Rain:
                    _rainMeshFilter.mesh = mesh;
                    break;
            }
        }

        public void SetSplashRainMesh(Mesh mesh)
        {
            var emission = _rainSplashParticleSystem.emission;
            // Emission rate follows mesh size through integer division of the vertex count; for
            // example, 1001 vertices give a multiplier of 500. Reading Mesh.vertices allocates a
            // copy of the vertex array.
            emission.rateOverTimeMultiplier = mesh.vertices.Length / 2;

            var particleSystemShape = _rainSplashParticleSystem.shape;
            // The splash particles are emitted from the same mesh that sets their rate.
            particleSystemShape.mesh = mesh;
        }

        /// <summary>
        /// Destroys the meshes held by the two filters before destroying the object itself. Returns
        /// null, so there is nothing further for the caller to release.
        /// </summary>
        public IList<IReleasable> Release()
        {
            Object.Destroy(_snowMeshFilter.mesh);
            Object.Destroy(_rainMeshFilter.mesh);
            Obj.Destroy();
            return null;
        }

        /// <summary>
        /// Sets alpha to zero first, keeping RGB, so each fade starts from transparent whatever the
        /// current state. Three linear tweens then run side by side over FadeDuration: snow goes to
        /// 0.7, and rain and splash go to 0.5.
        /// </summary>
        public void FadeIn()
        {
            _rainRenderer.sharedMaterial.color = new Color(_rainRenderer.sharedMaterial.color.r, _rainRenderer.sharedMaterial.color.g, _rainRenderer.sharedMaterial.color.b, 0);
            _rainSplashRenderer.sharedMaterial.color = new Color(_rainSplashRenderer.sharedMaterial.color.r, _rainSplashRenderer.sharedMaterial.color.g, _rainSplashRenderer.sharedMaterial.color.b, 0);
            _snowRenderer.sharedMaterial.color = new Color(_snowRenderer.sharedMaterial.color.r, _snowRenderer.sharedMaterial.color.g, _snowRenderer.sharedMaterial.color.b, 0);

            DOTween.ToAlpha(() => _snowRenderer.sharedMaterial.color, x => _snowRenderer.sharedMaterial.color = x, ShowMaxAlphaValue, FadeDuration).SetEase(Ease.Linear);
            DOTween.ToAlpha(() => _rainRenderer.sharedMaterial.color, x => _rainRenderer.sharedMaterial.color = x, RainMaxAlphaValue, FadeDuration).SetEase(Ease.Linear);
            DOTween.ToAlpha(() => _rainSplashRenderer.sharedMaterial.color, x => _rainSplashRenderer.sharedMaterial.color = x, RainMaxAlphaValue, FadeDuration).SetEase(Ease.Linear);
        }

        /// <summary>
        /// Each tween goes from the current alpha to zero. Only the rain tween has OnComplete, but
        /// all three share duration and ease, so the callback fires when all of them reach zero.
        /// The callback is invoked directly and must be non-null.
        /// </summary>
        public void FadeOut(System.Action fadeOutComplete)
        {
            DOTween.ToAlpha(() => _snowRenderer.sharedMaterial.color, x => _snowRenderer.sharedMaterial.color = x, 0, FadeDuration).SetEase(Ease.Linear);

            DOTween.ToAlpha(() => _rainSplashRenderer.sharedMaterial.color, x => _rainSplashRenderer.sharedMaterial.color = x, 0, FadeDuration).SetEase(Ease.Linear);

            DOTween.ToAlpha(() => _rainRenderer.sharedMaterial.color, x => _rainRenderer.sharedMaterial.color = x, 0, FadeDuration).SetEase(Ease.Linear).OnComplete(() =>
                                                                                                                                                                                { fadeOutComplete.Invoke(); });
        }
    }
}
