/*
 * Runs the screenshot flow between the screenshot maker, a lazily created screenshot window and
 * the game's listeners. TakeScreenshot attaches a one-shot handler to the maker, triggers the
 * capture and plays the photo sound. When the texture arrives, the handler detaches itself, raises
 * PrepareForScreenshotTaken, logs an analytics event and shows the window with the texture.
 * Closing the window, or the maker service reporting closure, resets InitiatedMediaShareAction to
 * None and raises ScreenshotTaken with the message, the texture and whether the positive button
 * was used.
 */
using System;
using Planet.Controller;
using Planet.Controller.Audio;
using Planet.Controller.Shared.Windows.ScreenshotWindow;
using Planet.Enums.View;
using Planet.Service.MediaShare.ScreenshotMakerWindowView;
using Planet.Tools.Map;
using Planet.View.Game.HUD.MediaShare;
using UnityEngine;

namespace Planet.Service.MediaShare
{
    public class MediaShareService : IMediaShareService
    {
        private readonly IAudioController _audioController;
        private readonly IViewControllerFactory _viewControllerFactory;
        private readonly IScreenshotMakerService _screenshotShareService;
        /// <summary>
        /// Created on first use of ScreenshotWindowController, not in the constructor.
        /// </summary>
        private IScreenshotWindowController _screenshotWindowController;

        public MediaShareService(IScreenshotMakerService screenshotShareService, IAudioController audioController,
            IViewControllerFactory viewControllerFactory)
        {
            _screenshotShareService = screenshotShareService;
            _audioController = audioController;
            _viewControllerFactory = viewControllerFactory;
            // The maker service and the window controller report closure through the same handler,
            // so either source ends the flow the same way.
            _screenshotShareService.ScreenshotServiceClosed += ScreenshotWindowControllerOnClosed;
            InitiatedMediaShareAction = MediaShareAction.None;
        }

        public IScreenshotWindowController ScreenshotWindowController
        {
            get
            {
                // The Closed subscription is added only together with creation, so the handler is
                // attached to the window controller once.
                if (_screenshotWindowController == null)
                {
                    _screenshotWindowController = _viewControllerFactory.CreateScreenshotWindowController();
                    _screenshotWindowController.Closed += ScreenshotWindowControllerOnClosed;
                }
                return _screenshotWindowController;
            }
        }

        public event Action PrepareForScreenshotTaken;
        public event Action<string, Texture2D, bool> ScreenshotTaken;

        public MediaShareAction InitiatedMediaShareAction
        {
            get;
            set;
        }

        public bool IsRecordingSupported
        {
            get
            {
                return false;
            }
        }

        public bool IsVideoRecording
        {
            get;
            private set;
        }

        /// <summary>
        /// Going through the property creates the window controller first if it does not exist yet.
        /// </summary>
        public void ClosePostScreenshotWindow()
        {
            ((IViewController) ScreenshotWindowController).Close(false);
        }

        public void StartRecordingVideo()
        {
        }

        public void StopRecordingVideo(Vector2i chunkCoords)
        {
        }

        public void TakeScreenshot()
        {
            // Subscribed per capture and removed as soon as the texture arrives, so the handler
            // does not stay attached after this capture.
            _screenshotShareService.ScreenshotTaken += ScreenshotShareServiceOnScreenshotTaken;
            _screenshotShareService.TakeScreenshot();
            _audioController.PlayPhotoShoot();
        }

        private void OnPrepareForScreenshotTaken()
        {
            if (PrepareForScreenshotTaken != null)
            {
                PrepareForScreenshotTaken();
            }
        }

        private void OnScreenshotTaken(string message, Texture2D texture, bool share)
        {
            Action<string, Texture2D, bool> handler = ScreenshotTaken;
            if (handler != null)
            {
                handler(message, texture, share);
            }
        }

        private void ScreenshotWindowControllerOnClosed(WindowButtonType windowButtonType, string message,Texture2D texture)
        {
            InitiatedMediaShareAction = MediaShareAction.None;
            // share is true only for WindowButtonType.Positive; any other button passes false.
            OnScreenshotTaken(message, texture, windowButtonType == WindowButtonType.Positive);
        }

        private void ScreenshotShareServiceOnScreenshotTaken(Texture2D texture)
        {
            _screenshotShareService.ScreenshotTaken -= ScreenshotShareServiceOnScreenshotTaken;
            OnPrepareForScreenshotTaken();

            AnalyticsWrapper.LogEvent("ScreenshotTaken");
            ScreenshotWindowController.Show(texture);
        }
    }
}
