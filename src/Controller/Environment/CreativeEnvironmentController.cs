using Planet.Model.Environment;
using Planet.Model.Map;
using Planet.Model.Options;
using Planet.Service.Environment;
using Planet.Service.Map;
using Planet.Service.Tools;
using Uniject;
using Uniject.Impl;
using UnityEngine;

namespace Planet.Controller.Environment
{
    /// <summary>
    /// Creative-mode environment: sun, moon and stars move with the time of day, there is no
    /// weather, and the disable-night option keeps the map lit as by day.
    /// </summary>
    public class CreativeEnvironmentController : EnvironmentController
    {
        public CreativeEnvironmentController([Resource("Prefabs/Environment/Sky", ScenePath = "ActiveGameObject", Name = "Sky", DontCreateDuplicates = true)]
                                             TestableGameObject obj, ISunLightService sunLightService, ILightCalculationService lightCalculationService, IEnvironmentControllersFactory environmentControllersFactory,
                                             IOptions options, IRender render, IToolsService toolsService, IMap map)
            : base(obj, sunLightService, lightCalculationService, environmentControllersFactory, options, render, toolsService, map)
        {
        }

        public override void Enable(ITransform headTransform, ITransform cameraTransform)
        {
            // Read before the base applies the settings, so the first light already follows it.
            IsDisableNight = Options.DisableNight;
            base.Enable(headTransform, cameraTransform);
            SunController.SetActive(true);
            MoonController.SetActive(true);
            StarsController.SetActive(true);
            SunLightService.Enable();
        }

        protected override bool UpdateLight()
        {
            const int Iterations = 15;
            const int StartIterations = 0;

            IsDisableNight = Options.DisableNight;
            CurSkyLightOffset = SunLightService.CurrentLightLevelOffset;
            Shader.SetGlobalFloat(SkyLightOffset, CurSkyLightOffset / Iterations);
            SkyLightColor = GetLerpSkyLight(Iterations + CurSkyLightOffset, StartIterations);

            // With night disabled the map takes the day light map and no offset, as by day.
            bool isNight = TimeControllerManager.IsNight && !IsDisableNight;
            Shader.SetGlobalTexture(LightMap, isNight ? LightCalculationService.NightLightMap : LightCalculationService.DayLightMap);
            LightCalculationService.UpdateLightMatrix(isNight);

            CurSkyLightOffset = CorrectSkyLightOffset(CurSkyLightOffset);
            Shader.SetGlobalFloat(SkyLightMapOffset, CurSkyLightOffset / Iterations);
            LightColor = GetLerpSkyLight(Iterations + CurSkyLightOffset, StartIterations);
            return base.UpdateLight();
        }
    }
}
