/*
 * Wraps a screenshot-maker component loaded from a prefab placed under the game's window root and
 * relays each captured texture through ScreenshotTaken. The maker field is marked for injection
 * and used in the constructor body, so it must already be filled when the base constructor
 * returns.
 */
using System;
using Planet.Enums.View;
using Planet.Tools;
using UnityEngine;
using Uniject;
using Uniject.Impl;

namespace Planet.Service.MediaShare.ScreenshotMakerWindowView
{
    public class ScreenshotMakerService : TestableComponent, IScreenshotMakerService
    {
        [Specify]
        private ScreenshotMaker _screenshotMaker;

        public ScreenshotMakerService(
            [Resource("Prefabs/View/Game/Windows/ScreenshotMaker", ScenePath = "UI Root/Game/Windows")]TestableGameObject obj) : base(obj)
        {
            // The subscription lasts for the component's lifetime; nothing here removes it.
            _screenshotMaker.ScreenshotTaken += ScreenshotMakerOnScreenshotTaken;
        }

        public event Action<WindowButtonType, string, Texture2D> ScreenshotServiceClosed;
        public event Action<Texture2D> ScreenshotTaken;

        public void TakeScreenshot()
        {
            _screenshotMaker.TakeScreenshot();
        }

        private void ScreenshotMakerOnScreenshotTaken(Texture2D texture)
        {
            OnScreenshotTaken(texture);
        }

        private void OnScreenshotTaken(Texture2D texture)
        {
            if (ScreenshotTaken != null)
            {
                ScreenshotTaken(texture);
            }
        }
    }
}
