/*
 * Specializes the base environment controller for survival mode. It switches the sun, moon, stars
 * and sunlight service on together, owns a weather controller whose changes are forwarded to the
 * sunlight service, and computes sky and scene light from the sunlight service before handing off
 * to the base light update. Enable, Disable and Release keep the weather controller's active flag
 * and event subscription in step with this controller's own lifecycle.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using Planet.Enums.Environment;
using Planet.Model.Environment;
using Planet.Model.Map;
using Planet.Model.Options;
using Planet.Service.Environment;
using Planet.Service.Map;
using Planet.Service.Tools;
using Planet.Tools;
using protocol;
using Uniject;
using Uniject.Impl;
using Uniject.Interface;
using UnityEngine;
using UnityCamera = UnityEngine.Camera;

namespace Planet.Controller.Environment
{
    public class SurvivalEnvironmentController : EnvironmentController
    {
        public SurvivalEnvironmentController([Resource("Prefabs/Environment/Sky", ScenePath = "ActiveGameObject", Name = "Sky", DontCreateDuplicates = true)]
                                             TestableGameObject obj, ISunLightService sunLightService, ILightCalculationService lightCalculationService, IEnvironmentControllersFactory environmentControllersFactory,
                                             IOptions options, IRender render, IToolsService toolsService, IMap map)
            : base(obj, sunLightService, lightCalculationService, environmentControllersFactory, options, render, toolsService, map)
        {
        }

        /*
        * -------------------------------------------------- IReleasable --------------------------------------------------
        */
        #region IReleasable
        public override IList<IReleasable> Release()
        {
            // The base list is extended, not replaced, so the weather controller is released along
            // with whatever the base returns. The handler is removed before the reference is
            // dropped, so a later Enable creates and subscribes a new controller.
            IList<IReleasable> collection = base.Release();
            if (WeatherController != null)
            {
                collection.Add(WeatherController);
                WeatherController.WeatherChanged -= OnWeatherChanged;
                WeatherController = null;
            }
            return collection;
        }
        #endregion
        
        /*
        * -------------------------------------------------- Methods --------------------------------------------------
        */
        #region Methods
        public override void Enable(ITransform headTransform, ITransform cameraTransform)
        {
            base.Enable(headTransform, cameraTransform);
            SunController.SetActive(true);
            MoonController.SetActive(true);
            StarsController.SetActive(true);
            SunLightService.Enable();
            // Clears the night-disable flag each time the controller is enabled.
            IsDisableNight = false;

            // The weather controller is created on the first Enable and reused on later ones.
            if (WeatherController == null)
            {
                WeatherController = EnvironmentControllersFactory.CreateWeatherController();
                WeatherController.SetActive(true);
                WeatherController.WeatherChanged += OnWeatherChanged;
            }
            else
                WeatherController.SetActive(true);
        }

        public override void Disable()
        {
            // The weather controller does not exist yet if Enable was never called.
            if (WeatherController != null)
                WeatherController.SetActive(false);

            base.Disable();
        }

        private void OnWeatherChanged(pWeatherState weatherState)
        {
            SunLightService.WeatherChanged(weatherState);
        }

        protected override bool UpdateLight() 
        {
            const int Iterations = 15;
            const int StartIterations = 0;

            // Night vision pins the offset at Iterations, so SkyLightOffset becomes 15/15 = 1;
            // otherwise it follows the sunlight service, where an offset of 6 gives 0.4.
            CurSkyLightOffset = SunLightService.NightVision ? Iterations : SunLightService.CurrentLightLevelOffset;
            Shader.SetGlobalFloat(SkyLightOffset, CurSkyLightOffset / Iterations);
            float mapOffset = CorrectSkyLightOffset(SunLightService.CurrentLightLevelOffset);

            // The light matrix is first updated for the clock's night flag while the sky color is
            // derived. It is then updated again below for a night flag that accounts for night
            // vision, which also picks the light map.
            LightCalculationService.UpdateLightMatrix(TimeControllerManager.IsNight);
            SkyLightColor = GetLerpSkyLight(Iterations + mapOffset, StartIterations);

            bool isNight = TimeControllerManager.IsNight && !SunLightService.NightVision;
            Shader.SetGlobalTexture(LightMap, isNight ? LightCalculationService.NightLightMap : LightCalculationService.DayLightMap);
            LightCalculationService.UpdateLightMatrix(isNight);

            // Night vision keeps the full offset; only without it is the offset corrected before
            // it feeds SkyLightMapOffset and LightColor.
            if (!SunLightService.NightVision)
                CurSkyLightOffset = CorrectSkyLightOffset(CurSkyLightOffset);

            Shader.SetGlobalFloat(SkyLightMapOffset, CurSkyLightOffset / Iterations);
            LightColor = GetLerpSkyLight(Iterations + CurSkyLightOffset, StartIterations);
            return base.UpdateLight();
        }
        #endregion
    }
}
