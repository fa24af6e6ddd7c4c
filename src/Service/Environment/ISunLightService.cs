namespace Planet.Service.Environment
{
    using System;
    using protocol;
    using Uniject.Interface;

    /// <summary>
    /// Processes sun light, adjusted for weather and night vision.
    /// </summary>
    public interface ISunLightService : IReleasable
    {
        /// <summary>
        /// Enable the sun light processing service
        /// </summary>
        void Enable();

        /// <summary>
        /// Disable the sun light processing service
        /// </summary>
        void Disable();

        /// <summary>
        /// Returns light level offset for weather.
        /// </summary>
        float CurrentLightLevelOffset { get; }

        /// <summary>
        /// Apply the weather state to the light service
        /// </summary>
        /// <param name="weatherState"></param>
        void WeatherChanged(pWeatherState weatherState);

        /// <summary>
        /// Night vision changes the light level the service computes.
        /// </summary>
        bool NightVision { get; set; }

        /// <summary>
        /// Raised when the computed light level changes, so that views can relight.
        /// </summary>
        event Action LightLevelChanged;
    }
}
