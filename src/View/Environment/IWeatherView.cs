/*
 * Releasable weather view that switches on a protocol weather state, takes precipitation and
 * splash meshes, scrolls snow and rain texture offsets and fades in or out.
 */
using System;
using Planet.Enums.Environment;
using Uniject.Interface;
using protocol;
using UnityEngine;

namespace Planet.View.Environment
{
    public interface IWeatherView : IReleasable
    {
        Vector2 SnowTextureOffset { get; set; }
        Vector2 RainTextureOffset { get; set; }
        void ToggleWeatherState(pWeatherState weatherState);
        void SetPrecipitationMesh(Mesh mesh, WeatherType weatherType);
        void SetActive(bool state);
        void SetSplashRainMesh(Mesh mesh);
        void FadeIn();
        /// <summary>
        /// The caller passes a callback here, while FadeIn takes none.
        /// </summary>
        void FadeOut(Action OnFadingRainComplete);
    }
}
