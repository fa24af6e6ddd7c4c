/*
 * Takes screenshots, raising ScreenshotTaken with the texture and ScreenshotServiceClosed with a
 * button type, a string and a texture.
 */
namespace Planet.Service.MediaShare.ScreenshotMakerWindowView
{
    using System;
    using Planet.Enums.View;
    using UnityEngine;

    public interface IScreenshotMakerService
    {
        event Action<WindowButtonType, string, Texture2D> ScreenshotServiceClosed;

        event Action<Texture2D> ScreenshotTaken;

        void TakeScreenshot();
    }
}
