using System;
using System.Collections.Generic;
using Planet.Enums;
using Planet.Enums.Environment;
using Planet.Model.Environment;
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Model.Options;
using Planet.Scripts.Controller;
using Planet.Service.Environment;
using Planet.Service.Map;
using Planet.Service.Tools;
using Planet.Tools;
using Planet.Tools.Map;
using protocol;
using Uniject;
using Uniject.Interface;
using UnityEngine;

namespace Planet.Controller.Environment
{
    /// <summary>
    /// Sky, light and fog of a game. On every game tick while enabled it moves the sun, moon and
    /// stars, works out the sky light (UpdateLight) and hands the colours to fog, sky and clouds.
    /// The environment of the player's head (air, water, lava, portal) drives the player; the one
    /// of the camera drives the fog.
    /// </summary>
    public abstract class EnvironmentController : TestableComponent, IEnvironmentController
    {
        /// <summary>
        /// Names of the global shader values the block shaders read.
        /// </summary>
        protected const string SkyLightOffset = "_SkyLightOffset";
        protected const string SkyLightMapOffset = "_SkyLightMapOffset";
        protected const string LightMap = "_LightMap";

        private const int MaxLightLevel = 15;
        private const int ChunkletSize = 16;
        private const float FogStartPart = 0.6f;
        private const float WaterFogEndDistance = 8f;
        private const float WaterBreathingFogEndDistance = 24f;
        private const float LavaFogEndDistance = 2f;

        private static readonly Color32 WaterFogColor = new Color32(24, 48, 140, 255);
        private static readonly Color32 LavaFogColor = new Color32(200, 60, 10, 255);
        private static readonly Color32 PortalFogColor = new Color32(90, 20, 130, 255);

        private ICloudsController _cloudsController;
        private ISkyCameraController _skyCameraController;
        private EnvironmentType _cameraEnvironmentType = EnvironmentType.Unknown;
        private float _airFogStartDistance;
        private float _airFogEndDistance;
        private Color _lastLightColor;
        private bool _enabled;

        protected EnvironmentController(TestableGameObject obj, ISunLightService sunLightService, ILightCalculationService lightCalculationService,
            IEnvironmentControllersFactory environmentControllersFactory, IOptions options, IRender render, IToolsService toolsService, IMap map)
            : base(obj)
        {
            SunLightService = sunLightService;
            LightCalculationService = lightCalculationService;
            EnvironmentControllersFactory = environmentControllersFactory;
            Options = options;
            Render = render;
            ToolsService = toolsService;
            Map = map;
            CurrentEnvironmentType = EnvironmentType.Air;

            SunController = environmentControllersFactory.CreateSunController();
            MoonController = environmentControllersFactory.CreateMoonController();
            StarsController = environmentControllersFactory.CreateStarsController();
            _skyCameraController = environmentControllersFactory.CreateSkyCameraController();
            _cloudsController = environmentControllersFactory.CreateCloudsController();

            SunLightService.LightLevelChanged += SunLightServiceOnLightLevelChanged;
        }

        public event Action EnterPortalNotify;
        public event Action SkyLightLevelChanged;

        public EnvironmentType CurrentEnvironmentType { get; private set; }

        public bool WaterBreathing { get; private set; }

        public Color32 SkyBackgroundColor
        {
            get { return _skyCameraController.BackgroundColor; }
            set { _skyCameraController.BackgroundColor = value; }
        }

        protected ISunController SunController { get; private set; }
        protected IMoonController MoonController { get; private set; }
        protected IStarsController StarsController { get; private set; }
        protected IWeatherController WeatherController { get; set; }
        protected ISunLightService SunLightService { get; private set; }
        protected ILightCalculationService LightCalculationService { get; private set; }
        protected IEnvironmentControllersFactory EnvironmentControllersFactory { get; private set; }
        protected IOptions Options { get; private set; }
        protected IRender Render { get; private set; }
        protected IToolsService ToolsService { get; private set; }
        protected IMap Map { get; private set; }

        protected ITimeControllerManager TimeControllerManager
        {
            get { return ToolsService.TimeController; }
        }

        /// <summary>
        /// True keeps the map lit as by day whatever the time.
        /// </summary>
        protected bool IsDisableNight { get; set; }

        /// <summary>
        /// Sky light levels added to each block's stored sky light: 0 by day, negative by night.
        /// </summary>
        protected float CurSkyLightOffset { get; set; }

        /// <summary>
        /// Colour of full sky light now, for the sky and the fog.
        /// </summary>
        protected Color SkyLightColor { get; set; }

        /// <summary>
        /// Colour of full sky light on the map now, after the night correction.
        /// </summary>
        protected Color LightColor { get; set; }

        public void Init(long ticks)
        {
            TimeControllerManager.Init(ticks);
        }

        public virtual void Enable(ITransform headTransform, ITransform cameraTransform)
        {
            _enabled = true;
            _skyCameraController.SetActive(true);
            SetFollowCamera(cameraTransform);
            TimeControllerManager.Tick -= TimeControllerOnTick;
            TimeControllerManager.Tick += TimeControllerOnTick;
            UpdateSettings();
            ChangeEnvironmentByTransform(headTransform);
        }

        public virtual void Disable()
        {
            _enabled = false;
            TimeControllerManager.Tick -= TimeControllerOnTick;
            SunController.SetActive(false);
            MoonController.SetActive(false);
            StarsController.SetActive(false);
            _cloudsController.SetActive(false);
            _skyCameraController.SetActive(false);
            SunLightService.Disable();
        }

        /// <summary>
        /// Applies the options: clouds, graphics quality, night, view distance and field of view.
        /// </summary>
        public void UpdateSettings()
        {
            LightCalculationService.SetFancyGraphics(Options.FancyGraphics);
            _cloudsController.SetActive(_enabled && Options.EnableClouds);
            if (Options.EnableClouds)
            {
                _cloudsController.BuildClouds(Options.FancyGraphics);
            }
            SetFogDistancesAccordingToLookRadius(Options.ChunkletLookRadius);
            SetSkyCameraFieldOfView(Options.FieldOfView);
            if (_enabled)
            {
                UpdateLight();
            }
        }

        public void ChangeEnvironmentByTransform(ITransform headTransform)
        {
            ChangeEnvironmentByBlockId(Map.GetBlockData(Vector3i.Unity2MapPosition(headTransform.Position)).Id);
        }

        /// <summary>
        /// Sets the environment of the player's head from the block it is in; stepping into a
        /// portal raises EnterPortalNotify.
        /// </summary>
        public void ChangeEnvironmentByBlockId(byte blockId, bool force = false)
        {
            EnvironmentType environmentType = GetEnvironmentType(blockId);
            if (environmentType == CurrentEnvironmentType && !force)
            {
                return;
            }
            CurrentEnvironmentType = environmentType;
            if (environmentType == EnvironmentType.Portal && EnterPortalNotify != null)
            {
                EnterPortalNotify();
            }
        }

        /// <summary>
        /// Sets the fog from the block the camera is in.
        /// </summary>
        public void ChangeCameraEnvironment(byte blockId, bool force = false)
        {
            EnvironmentType environmentType = GetEnvironmentType(blockId);
            if (environmentType == _cameraEnvironmentType && !force)
            {
                return;
            }
            _cameraEnvironmentType = environmentType;
            ApplyFog();
        }

        public Color32 GetBlockLight(Vector3i position)
        {
            int skyLight = Map.GetSavedLight(LightType.Sky, position.X, position.Y, position.Z);
            int blockLight = Map.GetSavedLight(LightType.Block, position.X, position.Y, position.Z);
            return GetLight(skyLight + Mathf.RoundToInt(CurSkyLightOffset), blockLight);
        }

        public Color32 GetLight(int skyLight, int blockLight)
        {
            return LightCalculationService.GetLight(skyLight, blockLight);
        }

        public void EnableNightVision(bool state)
        {
            SunLightService.NightVision = state;
            UpdateLight();
        }

        public void ToggleWeatherState(pWeatherState weatherState)
        {
            if (WeatherController != null)
            {
                WeatherController.ToggleWeatherState(weatherState);
            }
        }

        /// <summary>
        /// A player who breathes under water sees farther through it.
        /// </summary>
        public void SetFogDistancesUnderWater(bool isWaterBreathing)
        {
            WaterBreathing = isWaterBreathing;
            if (_cameraEnvironmentType == EnvironmentType.Water)
            {
                ApplyFog();
            }
        }

        /// <summary>
        /// In the air the fog ends at the edge of the loaded chunklets.
        /// </summary>
        public void SetFogDistancesAccordingToLookRadius(int lookRadius)
        {
            _airFogEndDistance = lookRadius * ChunkletSize;
            _airFogStartDistance = _airFogEndDistance * FogStartPart;
            ApplyFog();
        }

        public void EnableEnvironmentRenderers(bool value)
        {
            SunController.IsVisible = value;
            MoonController.IsVisible = value;
            StarsController.SetVisible(value);
            _cloudsController.SetActive(value && _enabled && Options.EnableClouds);
            _skyCameraController.SetActiveSkybox(value);
        }

        public void SetSkyCameraFieldOfView(int value)
        {
            _skyCameraController.SetFieldOfView(value);
        }

        public void SetFollowCamera(ITransform cameraTransform)
        {
            _skyCameraController.SetFollowCamera(cameraTransform);
        }

        public virtual IList<IReleasable> Release()
        {
            TimeControllerManager.Tick -= TimeControllerOnTick;
            SunLightService.LightLevelChanged -= SunLightServiceOnLightLevelChanged;
            EnterPortalNotify = null;
            SkyLightLevelChanged = null;
            return new List<IReleasable>
            {
                SunController,
                MoonController,
                StarsController,
                _cloudsController,
                _skyCameraController,
                SunLightService
            };
        }

        /// <summary>
        /// Hands the light worked out by the mode to sky, fog and clouds. True when the light has
        /// changed since the last time, after SkyLightLevelChanged has been raised.
        /// </summary>
        protected virtual bool UpdateLight()
        {
            SkyBackgroundColor = SkyLightColor;
            _cloudsController.SetData(LightColor, SunController.LocalPosition + Obj.Transform.Position, IsDisableNight);
            ApplyFog();

            if (LightColor == _lastLightColor)
            {
                return false;
            }
            _lastLightColor = LightColor;
            if (SkyLightLevelChanged != null)
            {
                SkyLightLevelChanged();
            }
            return true;
        }

        /// <summary>
        /// The sky light offset the map is drawn with; with night disabled the map keeps the day.
        /// </summary>
        protected virtual float CorrectSkyLightOffset(float offset)
        {
            return IsDisableNight ? 0 : offset;
        }

        /// <summary>
        /// Colour of sky light at a fractional level (clamped to 0..15) with the given block light,
        /// blended between the two whole levels around it.
        /// </summary>
        protected Color GetLerpSkyLight(float skyLightLevel, int blockLight)
        {
            float level = Mathf.Clamp(skyLightLevel, 0, MaxLightLevel);
            int lower = Mathf.FloorToInt(level);
            int upper = Mathf.Min(lower + 1, MaxLightLevel);
            return Color.Lerp(GetLight(lower, blockLight), GetLight(upper, blockLight), level - lower);
        }

        private void TimeControllerOnTick()
        {
            if (!_enabled)
            {
                return;
            }
            SunController.Update();
            MoonController.Update();
            StarsController.Update();
            UpdateLight();
        }

        private void SunLightServiceOnLightLevelChanged()
        {
            if (_enabled)
            {
                UpdateLight();
            }
        }

        private void ApplyFog()
        {
            Render.Fog = true;
            switch (_cameraEnvironmentType)
            {
                case EnvironmentType.Water:
                    Render.FogColor = WaterFogColor;
                    Render.FogStartDistance = 0;
                    Render.FogEndDistance = WaterBreathing ? WaterBreathingFogEndDistance : WaterFogEndDistance;
                    break;
                case EnvironmentType.Lava:
                    Render.FogColor = LavaFogColor;
                    Render.FogStartDistance = 0;
                    Render.FogEndDistance = LavaFogEndDistance;
                    break;
                case EnvironmentType.Portal:
                    Render.FogColor = PortalFogColor;
                    Render.FogStartDistance = 0;
                    Render.FogEndDistance = LavaFogEndDistance;
                    break;
                default:
                    Render.FogColor = SkyLightColor;
                    Render.FogStartDistance = _airFogStartDistance;
                    Render.FogEndDistance = _airFogEndDistance;
                    break;
            }
        }

        private static EnvironmentType GetEnvironmentType(byte blockId)
        {
            switch (blockId)
            {
                case BlockFactory.WaterId:
                case BlockFactory.StillWaterId:
                    return EnvironmentType.Water;
                case BlockFactory.LavaId:
                case BlockFactory.StillLavaId:
                    return EnvironmentType.Lava;
                case BlockFactory.NetherPortalId:
                case BlockFactory.EndPortalId:
                    return EnvironmentType.Portal;
                default:
                    return EnvironmentType.Air;
            }
        }
    }
}
