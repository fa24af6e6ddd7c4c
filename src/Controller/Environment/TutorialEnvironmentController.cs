/*
 * Runs the sky environment for the tutorial with a fixed daytime look. Enabling hides the sun,
 * stars and moon and turns night off. Every light update pins the sky-light offset at zero before
 * handing over to the base light update.
 */
namespace Planet.Controller.Environment
{
    using Planet.Model.Environment;
    using Planet.Model.Map;
    using Planet.Model.Options;
    using Planet.Service.Environment;
    using Planet.Service.Map;
    using Planet.Service.Tools;
    using UnityEngine;
    using Uniject;
    using Uniject.Impl;

    public class TutorialEnvironmentController : EnvironmentController
    {
        public TutorialEnvironmentController(
            [Resource("Prefabs/Environment/Sky", ScenePath = "ActiveGameObject", DontCreateDuplicates = true)] TestableGameObject obj,
            ISunLightService sunLightService,
            ILightCalculationService lightCalculationService,
            IEnvironmentControllersFactory environmentControllersFactory,
            IOptions options,
            IRender render,
            IToolsService toolsService,
            IMap map) : base(obj, sunLightService, lightCalculationService, environmentControllersFactory, options, render, toolsService, map) { }

        public override void Enable(ITransform headTransform, ITransform cameraTransform)
        {
            // Base enabling runs first. The hiding and the night flag below are applied on top of
            // whatever it set up.
            base.Enable(headTransform, cameraTransform);
            SunController.SetActive(false);
            StarsController.SetActive(false);
            MoonController.SetActive(false);
            IsDisableNight = true;
        }
        
        protected override bool UpdateLight()
        {
            const byte heightMapOffset = 15;
            // The offset is forced to zero. Both shader offsets below therefore evaluate to
            // Mathf.Clamp(0 / 15f, -1, 0) = 0, and the light color is sampled at 15 + 0 = 15.
            CurSkyLightOffset = 0;
            
            Shader.SetGlobalFloat(SkyLightOffset, Mathf.Clamp(CurSkyLightOffset / (float)heightMapOffset, -1, 0));
            CurSkyLightOffset = CorrectSkyLightOffset(CurSkyLightOffset);
            
            Shader.SetGlobalTexture(LightMap, LightCalculationService.DayLightMap); //Т.К. у нас есть смещение, то мы передаем дневной свет в шейдер в качестве источника света
            LightCalculationService.UpdateLightMatrix(false);
            Shader.SetGlobalFloat(SkyLightMapOffset, Mathf.Clamp(CurSkyLightOffset / (float)heightMapOffset, -1, 0));
            
            LightColor = GetLerpSkyLight(heightMapOffset + CurSkyLightOffset, 0);
            SkyLightColor = LightColor;
            return base.UpdateLight();
        }
        
        /// <summary>
        /// Always returns zero, so the corrected offset in UpdateLight stays at zero whatever was
        /// passed in.
        /// </summary>
        protected override float CorrectSkyLightOffset(float offset)
        {
            return 0;
        }
    }
}
