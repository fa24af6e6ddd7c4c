using System;
using UnityEngine;
using Planet.Tools.Map;
using Uniject.Interface;
using Uniject;
using Planet.Enums.Environment;
using protocol;

namespace Planet.Controller.Environment
{
    /// <summary>
    /// Drives sky, fog, light and weather around the player, based on the block at the head or
    /// camera.
    /// </summary>
    public interface IEnvironmentController : IReleasable
    {
        /// <summary>
        /// Active environment type
        /// </summary>
        EnvironmentType CurrentEnvironmentType { get; }

        /// <summary>
        /// Helper method with the same result as running code in IEnvironmentController.ChangeEnvironment function
        /// It's purpose is to help controller get proper environment when player is actually spawned to scene...
        /// </summary>
        /// <param name="blockId">Block player is currently standing in...</param>
        void ChangeEnvironmentByBlockId(byte blockId, bool force = false);


        /// <summary>
        /// Helper method with the same result as running code in IEnvironmentController.ChangeEnvironment function
        /// It's purpose is to help controller get proper environment after environment type on age changes.
        /// </summary>
        /// <param name="headTransform">Transform of player's head or camera position</param>
        void ChangeEnvironmentByTransform(ITransform headTransform);

        /// <summary>
        /// Helper method with the same result as running code in IEnvironmentController.ChangeEnvironment function
        /// It's purpose is to change environment when player (camera) has moved enough to cross with block line.
        /// </summary>
        /// <param name="blockId">Block the camera is currently in</param>
        void ChangeCameraEnvironment(byte blockId, bool force = false);

        /// <summary>
        /// Disables environment controller (Sets light and sky as considered when camera moves to lower blocks rang.
        /// This effectively disables sun and requires starts to be rendered)
        /// </summary>
        void Disable();

        /// <summary>
        /// Enables environment. This routine is called when player has moved so much in y axis or his parameter onWaterDeath is changed
        /// </summary>
        /// <param name="headTransform">Player head transform point or camera position transform.</param>
        /// <param name="cameraTransform"> Gets or sets the <see>UnityEngine.Camera</see> used to 
        /// calculate the view position</param>
        void Enable(ITransform headTransform, ITransform cameraTransform);

        /// <summary>
        /// Returns immortal environment color at given position. This color includes sun light or
        /// sun lights in player's eyes but doesn't consider player's lights placed in inventory. This can be found
        /// in PlayerEnvironmentController.
        /// </summary>
        /// <returns>color interpolated from sun and world light</returns>
        Color32 GetBlockLight(Vector3i position);

        /// <summary>
        /// Init and start sky controllers with current ticks
        /// </summary>
        void Init(long ticks);

        /// <summary>
        /// Changes fog settings when size of loaded part of map has changed.
        /// </summary>
        void UpdateSettings();

        /// <summary>
        /// Switches night vision lighting, for example while a status effect is active.
        /// </summary>
        void EnableNightVision(bool state);

        /// <summary>
        /// Rain/snow will appear/disappear depending on the parameter value
        /// </summary>
        /// <param name="weatherState">Parameter that is getting from the server and responsible for the appearing of rain, snow and no precipitation</param>
        void ToggleWeatherState(pWeatherState weatherState);

        /// <summary>
        /// Fog under water depends on whether the player can breathe under water.
        /// </summary>
        void SetFogDistancesUnderWater(bool isWaterBreathing);
        /// <summary>
        /// Fog distances grow with the look radius, so a larger loaded area is fogged further out.
        /// </summary>
        void SetFogDistancesAccordingToLookRadius(int lookRadius);

        void EnableEnvironmentRenderers(bool value);

        /// <summary>
        /// Combines a sky light level and a block light level into one colour.
        /// </summary>
        Color32 GetLight(int skyLight, int blockLight);

        void SetSkyCameraFieldOfView(int value);

        void SetFollowCamera(ITransform cameraTransform);

        Color32 SkyBackgroundColor { get; set; }

        bool WaterBreathing { get; }

        /// <summary>
        /// Raised when the player enters a portal.
        /// </summary>
        event Action EnterPortalNotify;

        /// <summary>
        /// Raised when the sky light level changes, so lit objects can be refreshed.
        /// </summary>
        event Action SkyLightLevelChanged;
    }
}
