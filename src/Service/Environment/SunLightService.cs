/*
 * Turns time of day and weather into a light-level offset, recomputed on each tick of the time
 * controller while enabled. It raises LightLevelChanged when the offset moves by more than 1, or
 * on any tick during sunrise or sunset, and also whenever night vision is set. Enable must be
 * called to start ticking. Disable stops the ticks and resets the offset to 0.
 */
using System;
using System.Collections.Generic;
using Planet.Scripts.Controller;
using Planet.Service.Tools;
using protocol;
using Uniject.Interface;

namespace Planet.Service.Environment
{
	/// <summary>
	/// Sun lights service.
	/// </summary>
	public class SunLightService : ISunLightService
	{
		private readonly ITimeControllerManager _timeControllerManager;
		/// <summary>
		/// WeatherChanged sets this to -3 for rain, -5 for storm and 0 otherwise. It raises no
		/// event, so the change is picked up on the next tick.
		/// </summary>
		private int _weatherLightOffset;
		private bool _nightVision;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="Planet.Service.Environment.SunLightService"/> class.
		/// </summary>
		/// <param name="toolsService">Tools service.</param>
		public SunLightService(IToolsService toolsService)
		{
			_timeControllerManager = toolsService.TimeController;
			CurrentLightLevelOffset = 0;
		}
		
		/// <summary>
		/// Enable this instance.
		/// </summary>
		public void Enable()
		{
			_timeControllerManager.Tick += OnTick;
			// The immediate tick makes the offset current without waiting for the first timer
			// tick.
			OnTick();
		}

        /// <summary>
        /// Disable this instance.
        /// </summary>
        public void Disable()
		{
			_timeControllerManager.Tick -= OnTick;
			// The offset resets to zero without raising LightLevelChanged.
			CurrentLightLevelOffset = 0;
		}
		
		public float CurrentLightLevelOffset { get; private set; }

		public bool NightVision
		{
			get { return _nightVision; }
			// The event is raised even when the value is unchanged, and the offset itself is not
			// altered.
			set
			{
				_nightVision = value;
				OnLightLevelChanged();
			}
		}
		
		public void WeatherChanged(pWeatherState weatherState)
		{
			switch (weatherState)
			{
				case pWeatherState.RAIN:
					_weatherLightOffset = -3;
					break;
				case pWeatherState.STORM:
					_weatherLightOffset = -5;
					break;
				default:
					_weatherLightOffset = 0;
					break;
			}
		}
		
		public event Action LightLevelChanged;
		
		private void OnTick()
		{
			float currentLightLevel = GetLightOffset();

			// Outside sunrise and sunset only a jump larger than 1 counts. For example, going from
			// 0 to -0.5 raises nothing, but going from 0 to -3 when rain starts during the day
			// does.
			if (Math.Abs(CurrentLightLevelOffset - currentLightLevel) > 1f
				|| _timeControllerManager.IsSunRise || _timeControllerManager.IsSunSet)
			{
				CurrentLightLevelOffset = currentLightLevel;
				OnLightLevelChanged();
			}
		}
		
		private float GetLightOffset()
		{
			if (_timeControllerManager.IsDay)
			{
				return _weatherLightOffset;
			} 
			
			if (_timeControllerManager.IsSunSet)
			{
				// At sunset, DayTicks 12600 gives (12000-12600)/120 = -5, and Min keeps it at -5
				// even with rain at -3. At DayTicks 12000 it gives 0, so rain's -3 wins.
				return Math.Min((12000 - _timeControllerManager.DayTicks) / 120f, _weatherLightOffset);
			}
			
			if (_timeControllerManager.IsSunRise)
			{
				// At sunrise, DayTicks 23400 gives (23400-24000)/120 = -5, capped below by the
				// weather offset in the same way.
				return Math.Min((_timeControllerManager.DayTicks - 24000) / 120f, _weatherLightOffset);
			}

			// At night, clear weather gives -30 and rain gives -30 - (-3) = -27.
			return -30 - _weatherLightOffset;
		}
		
		private void OnLightLevelChanged()
		{
			if (LightLevelChanged != null)
			{
				LightLevelChanged();
			}
		}
		
		public IList<IReleasable> Release()
		{
			// Clears every subscriber and detaches from the timer.
			LightLevelChanged = null;
			_timeControllerManager.Tick -= OnTick;
			
			return null;
		}
	}
}
