using System;
using Uniject.Interface;
using protocol;

namespace Planet.Controller.Environment
{
    /// <summary>
    /// Interface that handles weather state: appearing/disappearing of snow and rain or clear state
    /// </summary>
    public interface IWeatherController : IReleasable
    {
        /// <summary>
        /// Returns current weather state
        /// </summary>
        pWeatherState CurrentWeatherState { get; }

        /// <summary>
        /// Triggers when weather is changing. Returns current weather state
        /// </summary>
        event Action<pWeatherState> WeatherChanged;

        /// <summary>
        /// Turns rain on or off. Turns off the other weather event (snow)
        /// </summary>
        void ToggleWeatherState(pWeatherState weatherState);

        /// <summary>
        /// Turns the weather effects on or off.
        /// </summary>
        void SetActive(bool state);
    }
}
